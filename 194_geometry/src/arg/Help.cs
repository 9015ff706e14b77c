/*
 * Builds the command-line usage text and writes it to the console. Show prints the usage line,
 * then the positional, optional and example sections. Each section is followed by an extra blank
 * line, because WriteLine is given text that already ends in a newline. Every entry pads its label
 * to the same width so the descriptions line up in one column.
 */
using info;

namespace arg
{
    internal struct Help
    {
        private static string Optional()
        {
            string content = "optional arguments:\n";
            // The {0,-25} format left-aligns the label in a 25-character field. For example, "-h,
            // --help" (10 characters) is followed by 15 spaces before its description.
            content += string.Format("  {0,-25}{1}\n", "-h, --help", "Show this help message and exit");
            return content;
        }
        private static string Positional()
        {
            string content = "positional arguments:\n";
            content += string.Format("  {0,-25}{1}\n", "{import, export, dump}", "Sub-command help");
            content += string.Format("  {0,-25}{1}\n", "import", "Create a icm.dgn file");
            content += string.Format("  {0,-25}{1}\n", "export", "Extract data to a maxml file");
            content += string.Format("  {0,-25}{1}\n", "dump", "Dump a icm.dgn file");  
            return content;
        }
       
        private static string Examples()
        {
            string content = "examples:\n";
            content += string.Format("  {0} import -i=file.xml\n", Program.Name);
            content += string.Format("  {0} import -i=file.xml -o=file.icm.dgn\n", Program.Name);
            content += string.Format("  {0} export -i=file.icm.dgn\n", Program.Name);
            content += string.Format("  {0} export -i=file.icm.dgn -o=file.xml\n", Program.Name);
            content += string.Format("  {0} dump   -i=file.icm.dgn -o=file.dump\n", Program.Name);
            return content;
        }
       

        public static string Base()
        {
            // The doubled braces are escapes for string.Format and come out as literal braces,
            // giving "{import, export, dump}".
            return string.Format("usage: {0} action [-h] {{import, export, dump}}\n", Program.Name);
        }
        public static void Show()
        {
            // Uses Write rather than WriteLine because the usage string already ends in a newline.
            System.Console.Write(string.Format("usage: {0} action [-h] {{import, export, dump}}\n", Program.Name));             System.Console.WriteLine(Positional());
            System.Console.WriteLine(Optional());
            System.Console.WriteLine(Examples());
        }
    }
}
