/*
 * Runs the built menu program under mono and compares the menu file it leaves behind. Each test
 * starts from the Menu text the constructor writes, and Run requires exit code 0 before reading
 * the file back in Latin-1. The tests check that add inserts the popup once, that remove takes it
 * out, and that other input changes nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace ArchlineMenu
{
    // Runs the built program under mono, as a user does; the tests share the menu file, so they
    // stay in this one class and never run at once.
    public class MenuTests
    {
        // The menu file is in the CAD program's one-byte encoding, accents included.
        const string Menu = "MENU\n{\n POPUP \"Proprietà\"\n {\n MENUITEM \"Hello\", \"#call hello\"\n }\n}\n";
        /// <summary>
        /// The exact text add must insert for the Add arguments, spaces and blank lines included,
        /// since files are compared whole.
        /// </summary>
        const string Added = " \n POPUP \"Mine\" \n { \n MENUITEM \"One\", \"#call cmd1\" \n \n MENUITEM \"Two\", \"#call cmd2\" \n} \n";
        static readonly string MenuFile = "/usr/share/Galvarix/ARCHlineXP2010/MenuEsterni.txt";
        static readonly string[] Add = { "add", "Mine", "One", "cmd1", "Two", "cmd2" };

        public MenuTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(MenuFile));
            File.WriteAllText(MenuFile, Menu, Encoding.Latin1);
        }

        static string Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono");
            // Four levels up from the test output directory to the program's Debug net48 build,
            // which must exist before the tests run.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "../../../../ArchlineMenu/bin/Debug/net48/ArchlineMenu.exe"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
            return File.ReadAllText(MenuFile, Encoding.Latin1);
        }

        [Fact]
        public void AddInsertsThePopupBeforeTheLastBraceOnce()
        {
            string expected = Menu.Insert(Menu.LastIndexOf('}'), Added);
            Assert.Equal(expected, Run(Add));
            // A second add gives the same text, so the popup is not inserted twice.
            Assert.Equal(expected, Run(Add));
        }

        [Fact]
        public void RemoveTakesThePopupOut()
        {
            Run(Add);
            // Removal leaves a space and newline where the popup was.
            Assert.Equal(Menu.Insert(Menu.LastIndexOf('}'), " \n"), Run("remove", "Mine"));
        }

        [Theory]
        [InlineData()]
        [InlineData("remove", "Absent")]
        public void NoArgumentsOrAnAbsentMenuLeaveTheFileAlone(params string[] args)
        {
            Assert.Equal(Menu, Run(args));
        }
    }
}
