// The player: starts build index 0 and reads commands from standard input, one a line.
//   dotnet run --project player [-- --screen 2340x1080] [--contact-us]
using System;

namespace Player
{
    static class Program
    {
        static int Main(string[] args)
        {
            var options = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--contact-us") options.ContactUs = true;
                else if (args[i] == "--screen" && i + 1 < args.Length && Options.TryScreen(args[++i], out int w, out int h))
                    (options.Width, options.Height) = (w, h);
                else { Console.Error.WriteLine($"usage: Player [--screen WIDTHxHEIGHT] [--contact-us] (not understood: {args[i]})"); return 2; }
            }
            var session = new Session(options);
            string line;
            while (!session.Quit && (line = Console.ReadLine()) != null)
                session.Execute(line);
            session.End();
            return 0;
        }
    }
}
