/*
 * Runs CommandExecuteDialog through its real modal loop: each test shows it with ShowAndDo, works
 * its controls by name from the Shown event, and uses AnswerWhenOpen's timer to answer any form it
 * opens. The checks run after ShowDialog returns, on the text boxes, the DialogResult, or the
 * files the started command writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

namespace Sentence.Tests
{
    public class CommandExecuteDialogTests
    {
        [Fact]
        public void FileBrowseFillsPathAndWorkingFolder()
        {
            string folder = NewFolder();
            string file = Path.Combine(folder, "tool.exe");
            // The file can be empty but must exist, since an open-file dialog by default accepts
            // only existing files.
            File.WriteAllText(file, "");
            using (var dialog = new CommandExecuteDialog())
            {
                ShowAndDo(dialog, () =>
                {
                    // The answering timer starts before the click because PerformClick blocks
                    // until the opened file dialog closes, and the timer then ticks inside that
                    // dialog's loop.
                    using (AnswerWhenOpen(form =>
                    {
                        // The test expects the file name combo box of the file dialog to hold
                        // focus when it opens.
                        form.Controls.OfType<ComboBox>().First(box => box.Focused).Text = file;
                        Click(form, "Open");
                    }))
                    {
                        Find<Button>(dialog, "filePathBrowseButton").PerformClick();
                    }
                });
                Assert.Equal(file, Find<TextBox>(dialog, "filePathTextBox").Text);
                // The working folder is expected to be the folder that contains the chosen file.
                Assert.Equal(folder, Find<TextBox>(dialog, "workingDirTextBox").Text);
            }
        }

        [Fact]
        public void FolderBrowseFillsWorkingFolder()
        {
            using (var dialog = new CommandExecuteDialog())
            {
                ShowAndDo(dialog, () =>
                {
                    using (AnswerWhenOpen(form =>
                    {
                        TreeView tree = form.Controls.OfType<TreeView>().First();
                        tree.SelectedNode = tree.Nodes[0];
                        Click(form, "OK");
                    }))
                    {
                        Find<Button>(dialog, "workingDirBrowseButton").PerformClick();
                    }
                });
                // Selecting the first tree node is expected to choose the Desktop folder.
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), Find<TextBox>(dialog, "workingDirTextBox").Text);
            }
        }

        [Fact]
        public void CancelClosesWithCancel()
        {
            using (var dialog = new CommandExecuteDialog())
            {
                Assert.Equal(DialogResult.Cancel, ShowAndDo(dialog, () => Find<Button>(dialog, "cancelButton").PerformClick()));
            }
        }

        [Fact]
        public void RunStartsCommandInWorkingFolderAndClosesWithOk()
        {
            string folder = NewFolder();
            using (var dialog = new CommandExecuteDialog())
            {
                DialogResult result = ShowAndDo(dialog, () =>
                {
                    Find<TextBox>(dialog, "filePathTextBox").Text = "/bin/sh";
                    // The shell writes its current folder to out.txt, which shows where the
                    // command ran.
                    Find<TextBox>(dialog, "argumentsTextBox").Text = "-c \"pwd > out.txt\"";
                    Find<TextBox>(dialog, "workingDirTextBox").Text = folder;
                    Find<Button>(dialog, "runButton").PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
            }
            string output = Path.Combine(folder, "out.txt");
            // The command may still be running after the dialog closes, so this polls every 100 ms
            // for up to about ten seconds until out.txt has content.
            for (int wait = 0; wait < 100 && (!File.Exists(output) || new FileInfo(output).Length == 0); wait++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.Equal(folder, File.ReadAllText(output).Trim());
        }

        [Fact]
        public void RunOfMissingFileShowsMessageAndStaysOpen()
        {
            string caption = null;
            bool stillOpen = false;
            using (var dialog = new CommandExecuteDialog())
            {
                ShowAndDo(dialog, () =>
                {
                    // A fresh empty folder means the file cannot exist.
                    Find<TextBox>(dialog, "filePathTextBox").Text = Path.Combine(NewFolder(), "missing.exe");
                    using (AnswerWhenOpen(form =>
                    {
                        caption = form.Text;
                        Click(form, "OK");
                    }))
                    {
                        Find<Button>(dialog, "runButton").PerformClick();
                    }
                    // This is read inside the Shown handler, before ShowAndDo sets Abort, so it
                    // shows the state the failed run left.
                    stillOpen = dialog.Visible && dialog.DialogResult == DialogResult.None;
                });
                // The message box is expected to use the dialog's title as its caption.
                Assert.Equal(dialog.Text, caption);
                Assert.True(stillOpen);
            }
        }

        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too, and Single throws when the name is missing or matches
            // more than one control.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string text)
        {
            // Matches the button's exact text, so the caption must equal the other form's label,
            // such as "Open" or "OK".
            form.Controls.OfType<Button>().First(button => button.Text == text).PerformClick();
        }

        // Shows the dialog, does the action once it is up, closes it with Abort if the action left it
        // open and returns what ShowDialog returned. An exception in a form's event would end Mono's
        // process, so it is thrown here instead.
        private static DialogResult ShowAndDo(CommandExecuteDialog dialog, Action action)
        {
            Exception error = null;
            dialog.Shown += (sender, e) =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                // Setting DialogResult on a modal form closes it, so the test cannot hang; a
                // result the action already set is left alone.
                if (dialog.DialogResult == DialogResult.None)
                {
                    dialog.DialogResult = DialogResult.Abort;
                }
            };
            DialogResult result = dialog.ShowDialog();
            if (error != null)
            {
                // Rethrowing through ExceptionDispatchInfo keeps the original stack trace of the
                // failure.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        // Answers the first other form (Mono's file, folder or message box) that opens while the
        // returned timer is running.
        private static Timer AnswerWhenOpen(Action<Form> answer)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Skips every form of the dialog's own type, so only a form the dialog opened is
                // answered.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => !(open is CommandExecuteDialog));
                if (form != null)
                {
                    // Stopping before the answer means it runs once, even when the answer itself
                    // blocks or opens another form.
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
            return timer;
        }
    }
}
