// 宿主: 按场景摆好物体, 运行帧, 从标准输入读命令 (click, wait, show, msg, call)。
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        // With no first argument, or one that is not a whole word of Screens.Names, the usage line
        // is printed and the exit code is 1. A second argument, when given, becomes the save path.
        if (args.Length < 1 || !Screens.Has(args[0]))
        {
            Console.WriteLine("usage: dotnet run --project example -- SCREEN [SAVE]   (SCREEN: " + Screens.Names + ")");
            return 1;
        }
        Screens.Open(args[0], args.Length > 1 ? args[1] : null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Trim().Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Shell.Run(line);
            }
            catch (Exception e)
            {
                // The inner exception's message is shown when one is wrapped, and the loop goes on
                // with the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        return 0;
    }
}
