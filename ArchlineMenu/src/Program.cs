using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ArchlineMenu
{
    class Program
    {
        const string MENU_FILE = "MenuEsterni.txt";

        /// The main program behaviour, whether be to insert or remove a menu
        /// <param name="args">Expects "add" or "remove" in case of inserting or removing respectively. Second parameter is menu name, and the subsequent set are alternating menu item names followed by their commands</param>
        private static void Main(string[] args)
        {
            // With no arguments there is nothing to do, so the program exits without touching the
            // file.
            if (args.Length == 0)
                return;
            try {
                // The external menu file resides in the Galvarix folder under Program Data
                string menuFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                    Path.DirectorySeparatorChar + "Galvarix" +
                    Path.DirectorySeparatorChar + "ARCHlineXP2010" + 
                    Path.DirectorySeparatorChar + MENU_FILE;
                // This header format must stay identical to the search key used for removal, or
                // removal will not find menus added here.
                string menuItem = " \n POPUP \"" + args[1] + "\" \n {";
                string stream;
                int menuStartPos;
                int menuEndPos;
                int insertPos;

                // Items come in pairs starting at index 2: the display name, then the command
                // called by "#call".
                for (int i = 2; i < args.Length; i += 2)
                    // Assemble the menu item
                    menuItem += " \n MENUITEM \"" + args[i] + "\", \"#call " + args[i + 1] + "\" \n";
                menuItem += "} \n";

                using (TextReader reader = new StreamReader(menuFilePath, Encoding.GetEncoding("iso-8859-1"), false))
                    stream = reader.ReadToEnd();

                if (args[0].Equals("remove"))
                {
                    // Matches the popup header exactly as the add branch writes it. Removal runs
                    // from there through the first '}' after it, which closes that popup.
                    menuStartPos = stream.IndexOf(" \n POPUP \"" + args[1] + "\"");
                    if (menuStartPos >= 0)
                    {
                        menuEndPos = stream.IndexOf('}', menuStartPos);
                        stream = stream.Remove(menuStartPos, menuEndPos - menuStartPos + 1);
                    }
                }

                /* Do not append the menu if it's already there */
                if (!stream.Contains(menuItem) && args[0].Equals("add"))
                {
                    // Now insert the menu before the last closing brace
                    insertPos = stream.LastIndexOf("}");
                    // Inserting before the file's last closing brace keeps the new popup inside
                    // the outermost block.
                    stream = stream.Insert(insertPos, menuItem);
                }
                stream = stream.Replace("\uFFFD", "à");
                File.WriteAllText(menuFilePath, stream, Encoding.GetEncoding("iso-8859-1"));
            }
            catch (Exception e)
            {
                // Any failure, including a missing menu file, is shown to the user rather than
                // written to a console.
                MessageBox.Show(e.Message);
            }
        }
    }
}
