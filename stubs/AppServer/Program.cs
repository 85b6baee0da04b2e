// Stand-in for the application server behind IAppServerWcf: a plain console program that serves
// the library's contract over net.tcp and answers from what it is given, with one shared
// in-memory store. It is not the real server and keeps no database.
// Usage: mono AppServer.exe HOST:PORT SERVICE
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using KNmConmaBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IAppServerWcf
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<string, List<object>> packets = new Dictionary<string, List<object>>();
        private static readonly Dictionary<string, object> kept = new Dictionary<string, object>();
        private static int lastRmt;

        private bool loggedIn;

        private static string Show(object value)
        {
            var items = value as object[];
            return items == null ? (value ?? "null").ToString() : "{" + string.Join(", ", items.Select(Show)) + "}";
        }

        private void Serve(string operation, params object[] arguments)
        {
            Console.WriteLine(operation + " " + string.Join(" ", arguments.Select(Show)));
            if (operation != "ProgramLogin" && !loggedIn)
                throw new FaultException("The session must log in with ProgramLogin first");
        }

        private static void ExpectItems(string operation, object[] items, int count)
        {
            if (items == null || items.Length != count)
                throw new FaultException(operation + " takes " + count + " items, not " + (items == null ? 0 : items.Length));
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Serve("ProgramLogin", pDataIN);
            ExpectItems("ProgramLogin", pDataIN, 7);
            pDataOUT = null;
            if (string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "The user code is empty: login refused";
                return 1;
            }
            // The user, company, system and country codes stand for the names that a real server
            // would look up; the rest is left empty.
            pDataOUT = Enumerable.Repeat((object)"", 14).ToArray();
            pDataOUT[0] = pDataIN[1];
            pDataOUT[4] = pDataIN[3];
            pDataOUT[10] = pDataIN[6];
            pDataOUT[11] = pDataIN[4];
            pStError = "";
            loggedIn = true;
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Serve("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            lock (sync)
            {
                if (!packets.ContainsKey(ProviderName))
                    packets[ProviderName] = new List<object>();
                packets[ProviderName].Add(Delta);
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Serve("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            object[] records;
            lock (sync)
            {
                if (!packets.ContainsKey(ProviderName))
                    throw new FaultException("Provider " + ProviderName + " is not held");
                records = (Count == -1 ? packets[ProviderName] : packets[ProviderName].Take(Count)).ToArray();
            }
            RecsOut = records.Length;
            return records;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Serve("AS_DataRequest", ProviderName, Data);
            return Data;
        }

        public object AS_GetProviderNames()
        {
            Serve("AS_GetProviderNames");
            lock (sync)
                return packets.Keys.Cast<object>().ToArray();
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Serve("AS_GetParams", ProviderName, OwnerData);
            object parameters;
            lock (sync)
                kept.TryGetValue(ProviderName, out parameters);
            return parameters;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Serve("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Serve("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            lock (sync)
                kept[ProviderName] = Params;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Serve("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Serve("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Serve("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("The program code is empty");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Serve("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(code => (object)(@"Programas\" + code + ".exe")).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Serve("GenerarRMT", pDataIN);
            ExpectItems("GenerarRMT", pDataIN, 7);
            return Interlocked.Increment(ref lastRmt);
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Serve("AsignaEmpresa", pDataIN);
            ExpectItems("AsignaEmpresa", pDataIN, 4);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Serve("EjecutarSQL", pDataIN);
            pDataOUT = pDataIN;
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "The SQL text is empty";
                return 1;
            }
            pStError = "";
            return 0;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var address = "net.tcp://" + args[0] + "/" + args[1];
            var host = new ServiceHost(typeof(AppService));
            var endpoint = host.AddServiceEndpoint(typeof(IAppServerWcf), new NetTcpBinding(SecurityMode.None), address);
            KnownTypesBehavior.ApplyTo(endpoint);
            host.Open();
            Console.WriteLine("Listening at " + address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
