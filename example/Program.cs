/*
 * Shows a CommandExecuteDialog modally and writes the DialogResult it closes with to the console.
 */
using System;
using System.Windows.Forms;
using Sentence;

namespace Example
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            using (CommandExecuteDialog dialog = new CommandExecuteDialog())
            {
                Console.WriteLine(dialog.ShowDialog());
            }
        }
    }
}
