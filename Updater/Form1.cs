/*
 * When the window first appears, this form downloads an update archive into the install folder and
 * deletes two existing executables. It then extracts the archive over that folder, deletes the
 * archive, starts the main executable and exits. The install folder and archive address come from
 * app settings, with built-in fallbacks. The label reports each step, and any exception stops the
 * sequence and shows its message.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Diagnostics;
using System.Configuration;
using System.Windows.Forms;

namespace Updater
{
    public class Form1 : Form
    {
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.IContainer components = null;
        public Form1()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so its 400x150 size and title replace the values set
            // there.
            InitializeCustomUI();
            // The work starts on Shown rather than in the constructor, so the window is visible
            // before the download begins.
            this.Shown += Form1_Shown;
        }

        private void InitializeCustomUI()
        {
            this.Width = 400;
            this.Height = 150;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Text = "Güncelleyici";

            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStatus.AutoSize = true;
            this.lblStatus.Top = 20;
            this.lblStatus.Left = 20;
            this.lblStatus.Text = "Başlatılıyor...";
            this.Controls.Add(this.lblStatus);

            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.progressBar.Top = 50;
            this.progressBar.Left = 20;
            this.progressBar.Width = 340;
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.MarqueeAnimationSpeed = 30;
            this.Controls.Add(this.progressBar);
        }

        /// <summary>
        /// Each await resumes on the UI thread, so the label and progress bar updates between steps
        /// run there.
        /// </summary>
        private async void Form1_Shown(object sender, EventArgs e)
        {
            lblStatus.Text = "Güncelleme indiriliyor...";

            string installPath = ConfigurationManager.AppSettings["installPath"] ?? @"C:\Program Files (x86)\ArenabotPRO\LormezoPRO";
            string zipUrl = ConfigurationManager.AppSettings["zipUrl"] ?? "https://downloads.example/update.zip"; 
            // The archive is saved inside the install folder itself, so that folder must already
            // exist and be writable.
            string zipPath = Path.Combine(installPath, "update.zip");

            try
            {
                using (WebClient client = new WebClient())
                {
                    await client.DownloadFileTaskAsync(new Uri(zipUrl), zipPath);
                }
                
                lblStatus.Text = "Eski dosya siliniyor...";
                await Task.Delay(500); 

                string exePath = Path.Combine(installPath, "MCOCG.exe");
                // If a delete throws, for example because the file is in use, control goes to the
                // catch before anything is extracted.
                if (File.Exists(exePath)) File.Delete(exePath);

                string recoveryExePath = Path.Combine(installPath, "Kurtarma.exe");
                if (File.Exists(recoveryExePath)) File.Delete(recoveryExePath);

                lblStatus.Text = "Yeni dosya çıkarılıyor...";
                // The trailing separator makes the prefix check match only paths inside the
                // folder. With C:\App\ as the prefix, C:\AppX\a.dll fails, whereas a bare C:\App
                // would accept it.
                string installDir = Path.GetFullPath(installPath + Path.DirectorySeparatorChar);
                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // GetFullPath resolves ".." segments, so an entry such as ..\x.dll lands
                        // outside the folder and is rejected. Entries extracted before it stay in
                        // place.
                        string entryPath = Path.GetFullPath(Path.Combine(installDir, entry.FullName));
                        if (!entryPath.StartsWith(installDir, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException(entry.FullName + " kurulum klasörünün dışına çıkıyor.");
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
                        // Directory entries have an empty Name, so for them only the folder is
                        // created.
                        if (entry.Name != "")
                        {
                            entry.ExtractToFile(entryPath, true);
                        }
                    }
                }
                
                // This is reached only after a full extraction; on any failure the archive is left
                // in the folder.
                File.Delete(zipPath); 
                
                lblStatus.Text = "Bot yeniden başlatılıyor...";
                await Task.Delay(1000); 
                
                Process.Start(Path.Combine(installPath, "MCOCG.exe"));
                Application.Exit();
            }
            catch (Exception ex)
            {
                lblStatus.Text = "HATA: " + ex.Message;
                // Switching away from Marquee stops the animation, so the bar shows that the run
                // has ended.
                progressBar.Style = System.Windows.Forms.ProgressBarStyle.Blocks; 
                progressBar.Value = 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(525, 126);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }
    }
}
