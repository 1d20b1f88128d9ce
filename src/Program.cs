/*
 * Runs a console pager. Main needs exactly one argument and loads that file into a TextModel,
 * printing the load error and exiting with 1 if that fails. It then prints the current page, reads
 * one command per line, and prints the page again after each command the model accepts.
 */
using System;

namespace BigText
{
    /// <summary>
    /// Console start: loads the file named on the command line, prints its current page and
    /// pages through it with typed commands.
    /// </summary>
    class Program
    {
        const string usage = "usage: FILE, then n (next), p (prev), s N (page size), g N (go to byte), q";

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine(usage);
                return 1;
            }
            TextModel model = new TextModel();
            try
            {
                model.load(args[0]);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            Console.WriteLine(model.getPreview());
            string line;
            // Input ends at end of stream or at a line that is exactly q, so nothing after q is
            // read.
            while ((line = Console.ReadLine()) != null && line != "q")
            {
                string[] words = line.Split(' ');
                long number = 0;
                // A numbered command needs exactly two words split on single spaces, so "s  4" and
                // "s 4 x" fall to the usage branch.
                bool numbered = words.Length == 2 && long.TryParse(words[1], out number);
                if (line == "n")
                {
                    model.next();
                }
                else if (line == "p")
                {
                    model.prev();
                }
                else if (numbered && words[0] == "s")
                {
                    model.Segment = number;
                }
                else if (numbered && words[0] == "g")
                {
                    model.Position = number;
                }
                else
                {
                    Console.Error.WriteLine(usage);
                    continue;
                }
                Console.WriteLine(model.getPreview());
            }
            return 0;
        }
    }
}
