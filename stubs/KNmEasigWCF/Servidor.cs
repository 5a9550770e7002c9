// Stand-in for the Kactus payroll app server (IKNmEasigWCF): speaks the .NET Message Framing
// protocol of NetTcpBinding (SecurityMode.None, binary session encoding) by hand, one session
// per connection, and answers each operation of the project's own IPayrollServiceWcf contract
// through ServicioNomina.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using KNmEasigBD.ServiceReference;

namespace KNmEasigWCF
{
    /// <summary>Una llamada recibida: la operacion y sus parametros de entrada.</summary>
    public class Llamada
    {
        public string Operacion { get; set; }
        public object[] Argumentos { get; set; }

        public override string ToString()
        {
            return Operacion + " " + string.Join(" ", Argumentos.Select(Texto));
        }

        private static string Texto(object valor)
        {
            if (valor is object[] arreglo)
                return "[" + string.Join(", ", arreglo.Select(Texto)) + "]";
            return valor == null ? "null" : "'" + valor + "'";
        }
    }

    public class Servidor
    {
        private const string Ns = "http://kactus";
        private static readonly Type[] Conocidos = { typeof(object[]) };
        private static readonly Dictionary<string, MethodInfo> Operaciones = typeof(IPayrollServiceWcf).GetMethods()
            .ToDictionary(m => m.GetCustomAttribute<OperationContractAttribute>().Action);

        #region Atributos
        private readonly int puerto;
        private TcpListener listener;
        private readonly List<TcpClient> conexiones = new List<TcpClient>();
        private readonly List<Llamada> llamadas = new List<Llamada>();
        private readonly Dictionary<string, Proveedor> proveedores = new Dictionary<string, Proveedor>();
        #endregion

        public Servidor(int puerto)
        {
            this.puerto = puerto;
        }

        public Llamada[] Llamadas
        {
            get { lock (llamadas) return llamadas.ToArray(); }
        }

        public void Iniciar()
        {
            listener = new TcpListener(IPAddress.Loopback, puerto);
            listener.Start();
            Task.Run(Aceptar);
        }

        /// <summary>Deja de escuchar y corta todas las conexiones abiertas.</summary>
        public void Detener()
        {
            listener.Stop();
            lock (conexiones)
            {
                conexiones.ForEach(c => c.Close());
                conexiones.Clear();
            }
        }

        private async Task Aceptar()
        {
            while (true)
            {
                TcpClient cliente;
                try
                {
                    cliente = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; //detenido
                }
                cliente.NoDelay = true; //cada respuesta sale en varias escrituras
                lock (conexiones) conexiones.Add(cliente);
                new Thread(() => Atender(cliente)) { IsBackground = true }.Start(); //una sesion por conexion
            }
        }

        #region Protocolo
        private void Atender(TcpClient cliente)
        {
            try
            {
                using (cliente)
                {
                    BinaryReader lector = new BinaryReader(cliente.GetStream());
                    BinaryWriter escritor = new BinaryWriter(cliente.GetStream());
                    LeerPreambulo(lector);
                    escritor.Write((byte)0x0B); //preamble ack

                    MessageEncoder codificador = new BinaryMessageEncodingBindingElement().CreateMessageEncoderFactory().CreateSessionEncoder();
                    BufferManager buffers = BufferManager.CreateBufferManager(0, int.MaxValue);
                    ServicioNomina servicio = new ServicioNomina(proveedores);
                    for (byte registro = lector.ReadByte(); registro == 0x06; registro = lector.ReadByte())
                    {
                        // Envelopes of any size are read whole here, whereas NetTcpBinding by
                        // default rejects messages larger than 65536 bytes.
                        byte[] sobre = lector.ReadBytes(lector.Read7BitEncodedInt());
                        Message pedido = codificador.ReadMessage(new ArraySegment<byte>(sobre), buffers);
                        Message respuesta = Despachar(servicio, pedido);
                        respuesta.Headers.RelatesTo = pedido.Headers.MessageId;
                        ArraySegment<byte> salida = codificador.WriteMessage(respuesta, int.MaxValue, buffers);
                        escritor.Write((byte)0x06);
                        escritor.Write7BitEncodedInt(salida.Count);
                        escritor.Write(salida.Array, salida.Offset, salida.Count);
                    }
                    escritor.Write((byte)0x07); //end
                }
            }
            catch (Exception)
            {
                //conexion cortada
            }
            finally
            {
                lock (conexiones) conexiones.Remove(cliente);
            }
        }

        private static void LeerPreambulo(BinaryReader lector)
        {
            while (true)
            {
                switch (lector.ReadByte())
                {
                    case 0x00: lector.ReadBytes(2); break; //version
                    case 0x01: lector.ReadByte(); break; //modo
                    // The via is read and dropped, so any path is accepted. A WCF net.tcp service
                    // compares the via with its endpoint address and answers a fault record when
                    // they do not match.
                    case 0x02: lector.ReadBytes(lector.Read7BitEncodedInt()); break; //via
                    case 0x03: lector.ReadByte(); break; //codificacion
                    case 0x0C: return; //fin del preambulo
                    default: throw new InvalidDataException("Preambulo no valido");
                }
            }
        }
        #endregion

        #region Despacho
        private Message Despachar(ServicioNomina servicio, Message pedido)
        {
            try
            {
                MethodInfo operacion = Operaciones[pedido.Headers.Action];
                ParameterInfo[] parametros = operacion.GetParameters();
                object[] argumentos = new object[parametros.Length];

                XmlDictionaryReader lector = pedido.GetReaderAtBodyContents();
                lector.ReadStartElement(operacion.Name, Ns);
                while (lector.IsStartElement())
                {
                    ParameterInfo parametro = parametros.First(p => p.Name == lector.LocalName);
                    argumentos[parametro.Position] = Serializador(parametro.ParameterType, parametro.Name).ReadObject(lector);
                }
                Registrar(new Llamada { Operacion = operacion.Name, Argumentos = parametros.Where(p => !p.IsOut).Select(p => argumentos[p.Position]).ToArray() });

                if (!servicio.Iniciada && operacion.Name != "ProgramLogin")
                    throw new InvalidOperationException("Sesión no iniciada");
                object resultado = operacion.Invoke(servicio, argumentos);
                string accion = operacion.GetCustomAttribute<OperationContractAttribute>().ReplyAction;
                return Message.CreateMessage(pedido.Version, accion, new Respuesta(operacion, resultado, argumentos));
            }
            catch (Exception ex)
            {
                string texto = (ex is TargetInvocationException ? ex.InnerException : ex).Message;
                // Every exception's message goes to the client as the fault reason. A WCF service
                // by default sends a generic reason instead, unless IncludeExceptionDetailInFaults
                // is set.
                return Message.CreateMessage(pedido.Version, new FaultException(texto).Code, texto, "http://www.w3.org/2005/08/addressing/soap/fault");
            }
        }

        private void Registrar(Llamada llamada)
        {
            lock (llamadas) llamadas.Add(llamada);
            Console.WriteLine(llamada);
        }

        private static DataContractSerializer Serializador(Type tipo, string nombre)
        {
            return new DataContractSerializer(tipo.IsByRef ? tipo.GetElementType() : tipo, nombre, Ns, Conocidos);
        }

        /// <summary>El cuerpo de la respuesta: el resultado y luego los parametros ref/out en orden.</summary>
        private class Respuesta : BodyWriter
        {
            private readonly MethodInfo operacion;
            private readonly object resultado;
            private readonly object[] argumentos;

            public Respuesta(MethodInfo operacion, object resultado, object[] argumentos) : base(true)
            {
                this.operacion = operacion;
                this.resultado = resultado;
                this.argumentos = argumentos;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter escritor)
            {
                escritor.WriteStartElement(operacion.Name + "Response", Ns);
                if (operacion.ReturnType != typeof(void))
                    Serializador(operacion.ReturnType, operacion.Name + "Result").WriteObject(escritor, resultado);
                foreach (ParameterInfo parametro in operacion.GetParameters().Where(p => p.ParameterType.IsByRef))
                    Serializador(parametro.ParameterType, parametro.Name).WriteObject(escritor, argumentos[parametro.Position]);
                escritor.WriteEndElement();
            }
        }
        #endregion
    }
}
