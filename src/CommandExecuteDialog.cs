/*
 * A modal Windows Forms dialog that collects an executable path, one argument string, a working
 * directory and a no-window flag, then starts that program directly. Picking a file also fills the
 * working directory with that file's folder, and picking a folder replaces only the working
 * directory. Run builds the start settings from the current field text; on success the dialog
 * closes with OK, and on failure it shows the error and stays open.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Sentence
{
    public class CommandExecuteDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private GroupBox filePathGroupBox;
        private Button filePathBrowseButton;
        private TextBox filePathTextBox;
        private GroupBox argumentsGroupBox;
        private TextBox argumentsTextBox;
        private GroupBox workingDirGroupBox;
        private Button workingDirBrowseButton;
        private TextBox workingDirTextBox;
        private CheckBox createNoWindowCheckBox;
        private Button runButton;
        private Button cancelButton;

        public CommandExecuteDialog()
        {
            InitializeComponent();
        }

        private void filePathBrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Datei auswählen";
                openFileDialog.Filter = "Ausführbare Dateien|*.exe;*.com";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filePathTextBox.Text = openFileDialog.FileName;
                    // Overwrites any working directory typed earlier; a folder picked afterwards
                    // takes precedence.
                    workingDirTextBox.Text = Path.GetDirectoryName(openFileDialog.FileName);
                }
            }
        }

        private void workingDirBrowseButton_Click(object sender, EventArgs e)
        {
            var folderDialog = new FolderBrowserDialog
            {
                Description = "Startordner auswählen",
            };

            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                workingDirTextBox.Text = folderDialog.SelectedPath;
            }
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            // With UseShellExecute false the path must name something directly executable, and
            // CreateNoWindow takes effect. The argument text is passed through as one unsplit
            // string.
            var startInfo = new ProcessStartInfo
            {
                FileName = filePathTextBox.Text,
                Arguments = argumentsTextBox.Text,
                WorkingDirectory = workingDirTextBox.Text,
                CreateNoWindow = createNoWindowCheckBox.Checked,
                UseShellExecute = false
            };

            try
            {
                Process.Start(startInfo);
                // Closes the modal dialog; the started process is neither awaited nor kept.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Uses the form title as caption and leaves the fields as entered so they can be
                // corrected.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned, so the null check is what keeps this from throwing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ampersands in captions mark Alt access keys. Escape or Abbrechen closes with Cancel
        /// through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            filePathGroupBox = new GroupBox();
            filePathTextBox = new TextBox();
            filePathBrowseButton = new Button();
            argumentsGroupBox = new GroupBox();
            argumentsTextBox = new TextBox();
            workingDirGroupBox = new GroupBox();
            workingDirBrowseButton = new Button();
            workingDirTextBox = new TextBox();
            createNoWindowCheckBox = new CheckBox();
            runButton = new Button();
            cancelButton = new Button();
            filePathGroupBox.SuspendLayout();
            argumentsGroupBox.SuspendLayout();
            workingDirGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // filePathGroupBox
            // 
            filePathGroupBox.Controls.Add(filePathBrowseButton);
            filePathGroupBox.Controls.Add(filePathTextBox);
            filePathGroupBox.Location = new System.Drawing.Point(12, 12);
            filePathGroupBox.Name = "filePathGroupBox";
            filePathGroupBox.Size = new System.Drawing.Size(368, 59);
            filePathGroupBox.TabIndex = 0;
            filePathGroupBox.TabStop = false;
            filePathGroupBox.Text = "&Dateipfad";
            // 
            // filePathTextBox
            // 
            filePathTextBox.Location = new System.Drawing.Point(6, 26);
            filePathTextBox.Name = "filePathTextBox";
            filePathTextBox.Size = new System.Drawing.Size(317, 27);
            filePathTextBox.TabIndex = 0;
            // 
            // filePathBrowseButton
            // 
            filePathBrowseButton.Location = new System.Drawing.Point(329, 26);
            filePathBrowseButton.Name = "filePathBrowseButton";
            filePathBrowseButton.Size = new System.Drawing.Size(33, 27);
            filePathBrowseButton.TabIndex = 1;
            filePathBrowseButton.Text = "&...";
            filePathBrowseButton.UseVisualStyleBackColor = true;
            filePathBrowseButton.Click += new EventHandler(filePathBrowseButton_Click);
            // 
            // argumentsGroupBox
            // 
            argumentsGroupBox.Controls.Add(argumentsTextBox);
            argumentsGroupBox.Location = new System.Drawing.Point(12, 77);
            argumentsGroupBox.Name = "argumentsGroupBox";
            argumentsGroupBox.Size = new System.Drawing.Size(368, 59);
            argumentsGroupBox.TabIndex = 1;
            argumentsGroupBox.TabStop = false;
            argumentsGroupBox.Text = "A&rgumente";
            // 
            // argumentsTextBox
            // 
            argumentsTextBox.Location = new System.Drawing.Point(6, 26);
            argumentsTextBox.Name = "argumentsTextBox";
            argumentsTextBox.Size = new System.Drawing.Size(356, 27);
            argumentsTextBox.TabIndex = 0;
            // 
            // workingDirGroupBox
            // 
            workingDirGroupBox.Controls.Add(workingDirBrowseButton);
            workingDirGroupBox.Controls.Add(workingDirTextBox);
            workingDirGroupBox.Location = new System.Drawing.Point(12, 142);
            workingDirGroupBox.Name = "workingDirGroupBox";
            workingDirGroupBox.Size = new System.Drawing.Size(368, 59);
            workingDirGroupBox.TabIndex = 2;
            workingDirGroupBox.TabStop = false;
            workingDirGroupBox.Text = "Ausführen &in";
            // 
            // workingDirBrowseButton
            // 
            workingDirBrowseButton.Location = new System.Drawing.Point(329, 26);
            workingDirBrowseButton.Name = "workingDirBrowseButton";
            workingDirBrowseButton.Size = new System.Drawing.Size(33, 27);
            workingDirBrowseButton.TabIndex = 1;
            workingDirBrowseButton.Text = "...";
            workingDirBrowseButton.UseVisualStyleBackColor = true;
            workingDirBrowseButton.Click += new EventHandler(workingDirBrowseButton_Click);
            // 
            // workingDirTextBox
            // 
            workingDirTextBox.Location = new System.Drawing.Point(6, 26);
            workingDirTextBox.Name = "workingDirTextBox";
            workingDirTextBox.Size = new System.Drawing.Size(317, 27);
            workingDirTextBox.TabIndex = 0;
            // 
            // createNoWindowCheckBox
            // 
            createNoWindowCheckBox.AutoSize = true;
            createNoWindowCheckBox.Location = new System.Drawing.Point(12, 207);
            createNoWindowCheckBox.Name = "createNoWindowCheckBox";
            createNoWindowCheckBox.Size = new System.Drawing.Size(171, 24);
            createNoWindowCheckBox.TabIndex = 3;
            createNoWindowCheckBox.Text = "&Kein Fenster erstellen";
            createNoWindowCheckBox.UseVisualStyleBackColor = true;
            // 
            // runButton
            // 
            runButton.Location = new System.Drawing.Point(189, 207);
            runButton.Name = "runButton";
            runButton.Size = new System.Drawing.Size(94, 29);
            runButton.TabIndex = 4;
            runButton.Text = "&Ausführen";
            runButton.UseVisualStyleBackColor = true;
            runButton.Click += new EventHandler(runButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(289, 207);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(91, 29);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // CommandExecuteDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(392, 248);
            Controls.Add(cancelButton);
            Controls.Add(runButton);
            Controls.Add(createNoWindowCheckBox);
            Controls.Add(workingDirGroupBox);
            Controls.Add(argumentsGroupBox);
            Controls.Add(filePathGroupBox);
            Name = "CommandExecuteDialog";
            Text = "Befehl ausführen";
            filePathGroupBox.ResumeLayout(false);
            filePathGroupBox.PerformLayout();
            argumentsGroupBox.ResumeLayout(false);
            argumentsGroupBox.PerformLayout();
            workingDirGroupBox.ResumeLayout(false);
            workingDirGroupBox.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
