// Plays a COM client of KNmConma. Usage: mono Example.exe HOST:PORT SERVICE
using System;
using KNmConmaBD;

public static class Program
{
    public static void Main(string[] args)
    {
        // One KNmConma object serves both interfaces: the login and job calls go through
        // IKNmConma, and the provider calls go through Midas.IAppServer.
        var conma = new KNmConma();
        IKNmConma client = conma;
        Midas.IAppServer appServer = conma;

        // This comes before ProgramLogin, and ProgramLogin comes before the other calls, the same
        // order the tests keep.
        client.Set_Appserver(args[0], args[1]);
        object loginData;
        string error;
        int login = client.ProgramLogin(new object[] { "NM001", "jperez", "PC01", "1", "NM", "10", "CO" }, out loginData, out error);
        Console.WriteLine("ProgramLogin: " + login + " " + error);
        Console.WriteLine("Login data: " + string.Join(" | ", (object[])loginData));
        Console.WriteLine("Server date: " + client.BuscarFechaServidor());

        int errorCount, recsOut;
        // Both are passed by ref, so a call may replace them; parameters starts as DBNull.
        object ownerData = "", parameters = DBNull.Value;
        appServer.AS_ApplyUpdates("Empleados", new object[] { "1001", "Ana Gomez" }, 0, out errorCount, ref ownerData);
        var records = (object[])appServer.AS_GetRecords("Empleados", -1, out recsOut, 0, "", ref parameters, ref ownerData);
        Console.WriteLine("Records read back: " + recsOut);
        foreach (object[] record in records)
            Console.WriteLine("  " + string.Join(" | ", record));
        Console.WriteLine("Providers: " + string.Join(", ", (object[])appServer.AS_GetProviderNames()));

        // After Dispose the tests expect every call to throw COMException, so it comes last.
        conma.Dispose();
    }
}
