// The host's part: opens the dialog on the ChartInfo XML in the file named by the argument and
// prints the XML the user saved.
using System;
using System.IO;
using OptionChartCustomTools;

class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Connection.IP = "127.0.0.1";
        Console.WriteLine(new ProvideViewClass(File.ReadAllText(args[0])).SaveStrging);
    }
}
