using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MCOCG;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The bot form against the game stand-in (stubs/Champions) and the template server; both are
    /// ended after each test.
    /// </summary>
    public class BotTests : IDisposable
    {
        readonly Ui<Form2> ui = new Ui<Form2>(() => new Form2());

        static string Yol(string göreli)
        {
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../..", göreli));
        }

        static Process Başlat(string program, string argümanlar)
        {
            return Process.Start(new ProcessStartInfo(program, argümanlar) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        /// <summary>Starts the game stand-in and waits for its window.</summary>
        Process Oyun()
        {
            Process oyun = Başlat("mono", Yol("stubs/Champions/bin/Debug/net48/Champions.exe"));
            for (int i = 0; i < 100 && !(bool)ui.Çağır("OyunAcikMi"); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(500);
            return oyun;
        }

        static Bitmap Şablon(string ad)
        {
            return new Bitmap(Yol("stubs/images/" + ad + ".png"));
        }

        void Seç(string ad, int index)
        {
            ui.Yap(() => ui.Alan<ComboBox>(ad).SelectedIndex = index);
        }

        void Yaz(string ad, string metin)
        {
            ui.Yap(() => ui.Alan<Control>(ad).Text = metin);
        }

        string Metin(string ad)
        {
            return ui.Oku(() => ui.Alan<Control>(ad).Text);
        }

        bool Açık(string ad)
        {
            return ui.Oku(() => ui.Alan<Control>(ad).Enabled);
        }

        void Tıkla(string düğme)
        {
            ui.Yap(() => ui.Alan<Button>(düğme).PerformClick());
        }

        [Fact]
        public void Baslat_bos_sayilari_doldurur_gecerli_ayarla_kilitler()
        {
            Tıkla("button1");
            Assert.Equal("0", Metin("comboBox7"));
            Assert.Equal("0", Metin("comboBox10"));
            Assert.False(Açık("button2"));

            Seç("comboBox1", 2);
            Seç("comboBox3", 1);
            Tıkla("button1");
            Assert.False(Açık("comboBox1") || Açık("comboBox3") || Açık("panel6") || Açık("button1"));
            Assert.True(Açık("button2"));
            Assert.Equal("2. Arena", Metin("label7"));
            TaramaBaşladı();
            Tıkla("button2");
        }

        /// <summary>Clicks Start, closes the message box it shows and returns its text.</summary>
        string BaşlatKutusu()
        {
            ui.Form.BeginInvoke(new Action(() => ui.Alan<Button>("button1").PerformClick()));
            Form kutu = null;
            for (int i = 0; i < 50 && kutu == null; i++)
            {
                Thread.Sleep(100);
                kutu = ui.Oku(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != ui.Form));
            }
            Assert.NotNull(kutu);
            string metin = (string)kutu.GetType().GetField("msgbox_text",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(kutu);
            ui.Yap(kutu.Close);
            return metin;
        }

        [Fact]
        public void Baslat_eksik_veya_gecersiz_ayari_kutuyla_sorar()
        {
            Yaz("comboBox7", "0");
            Yaz("comboBox10", "0");
            Seç("comboBox1", 1);
            Seç("comboBox3", 2);
            Assert.Equal("1.arenada kaç maç kazanılması gerektiğini yazınız", BaşlatKutusu());
            Assert.True(Açık("button1"));
            Assert.False(Açık("button2"));

            Yaz("comboBox7", "1");
            ui.Yap(() => ui.Alan<CheckBox>("checkBox1").Checked = true);
            Yaz("comboBox26", "5");
            Yaz("comboBox25", "3");
            Yaz("comboBox28", "1");
            Yaz("comboBox27", "2");
            Assert.Equal("Maç sayısına göre bekleme modunu kullanmak için maç sayısı ve bekleme süresi kutularını doldurunuz", BaşlatKutusu());
            Assert.True(Açık("panel6") && Açık("button1"));
        }

        [Fact]
        public void Durdur_ayarlari_acar()
        {
            Yaz("comboBox7", "0");
            Yaz("comboBox10", "2");
            Seç("comboBox1", 1);
            Seç("comboBox2", 3);
            Seç("comboBox3", 1);
            Tıkla("button1");
            Assert.False(Açık("comboBox4"));
            TaramaBaşladı();
            Yaz("label79", "3");
            Tıkla("button2");
            Assert.True(ui.Alan<Thread>("_thread1").IsBackground);
            Assert.True(Açık("comboBox1") && Açık("comboBox2") && Açık("comboBox3") && Açık("comboBox4") && Açık("panel6") && Açık("button1"));
            Assert.False(Açık("button2"));
            Assert.Equal("0", Metin("label79"));
        }

        [Fact]
        public void Kapali_oyun_acilir()
        {
            Assert.False((bool)ui.Çağır("OyunAcikMi"));
            ui.Çağır("BaslatVeDogrula");
            Assert.True((bool)ui.Çağır("OyunAcikMi"));
        }

        [Fact]
        public void Indirilen_sablon_bulunur_ve_ortasina_tiklanir()
        {
            Başlat("python3", "-m http.server 8000 --bind 127.0.0.1 --directory " + Yol("stubs/images"));
            Process oyun = Oyun();
            for (int i = 0; ; i++)
            {
                try
                {
                    ui.Çağır("downloadimage");
                    break;
                }
                catch (Exception) when (i < 50)
                {
                    Thread.Sleep(100);
                }
            }
            Assert.True(ui.Form.SearchMtıkBölge("", "Champions", ui.Alan<Bitmap>("svspcyni"), 0.8, 455, 80, 350, 220));
            Assert.False(ui.Form.SearchMtıkBölge("", "Champions", ui.Alan<Bitmap>("dvspcyeni"), 0.8, 0, 0, 1280, 720));
            Assert.True(ui.Form.SearchMtıkTık("", "", ui.Alan<Bitmap>("svspcyni"), 0.9, false));
            Assert.Equal("630,190 01_ana.png", oyun.StandardOutput.ReadLine());
        }

        [Fact]
        public void Sinif_sirasi_en_cok_ustunlugu_secer_beraberlikte_sirayi_korur()
        {
            Process oyun = Oyun();
            Func<Color[], Bitmap> ekran = renkler =>
            {
                Bitmap resim = new Bitmap(1280, 720);
                int[] satırlar = { 200, 330, 460 };
                for (int i = 0; i < 6; i++)
                {
                    resim.SetPixel(i < 3 ? 150 : 1130, satırlar[i % 3], renkler[i]);
                }
                return resim;
            };
            Color cosmic = Color.FromArgb(0, 200, 200), tech = Color.FromArgb(0, 80, 255), mutant = Color.FromArgb(255, 220, 0),
                skill = Color.FromArgb(220, 0, 0), science = Color.FromArgb(0, 200, 0), mystic = Color.FromArgb(160, 0, 200);

            ui.Çağır("OptimizeHeroOrder", ekran(new[] { cosmic, mutant, skill, mystic, tech, science }));
            Assert.Contains(" ====> Sınıf sırası: Mutant, Cosmic, Skill", Metin("richTextBox1"));
            Assert.Equal("150,200 01_ana.png", oyun.StandardOutput.ReadLine());

            ui.Çağır("OptimizeHeroOrder", ekran(new[] { mystic, skill, science, cosmic, tech, mutant }));
            Assert.Contains(" ====> Sınıf sırası: Mystic, Skill, Science", Metin("richTextBox1"));
            oyun.Kill();
            Assert.Equal("", oyun.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void Dovus_oynanan_arenaya_bir_mac_ve_galibiyet_sayar()
        {
            ui.Çağır("dövüş");
            Assert.Equal(new[] { "1", "1", "0" }, new[] { Metin("label79"), Metin("kazandı2"), Metin("kazandı22") });
            ui.Ata("ikinciarena", true);
            ui.Çağır("dövüş");
            Assert.Equal(new[] { "2", "1", "1" }, new[] { Metin("label79"), Metin("kazandı2"), Metin("kazandı22") });
        }

        [Fact]
        public void Sure_altmis_saniyede_bir_dakika_olur()
        {
            for (int i = 0; i < 60; i++)
            {
                ui.Form.TickElapsed(null);
            }
            Assert.Equal("0", Metin("sanye"));
            Assert.Equal("1", Metin("dakka"));
        }

        [Fact]
        public void Sure_siniri_sayaci_durdurur()
        {
            Seç("comboBox3", 2);
            Yaz("comboBox5", "0");
            ui.Çağır("saatli");
            Assert.NotNull(ui.Alan<object>("elapsedTimer"));
            Assert.True(ui.Oku(() => ui.Alan<Label>("dakka").Visible));
            ui.Form.TickMinuteLimit(null);
            Assert.Null(ui.Alan<object>("elapsedTimer"));
            Assert.Null(ui.Alan<object>("limitTimer"));
            Assert.False(ui.Oku(() => ui.Alan<Label>("dakka").Visible));
        }

        [Fact]
        public void Hedefe_ulasinca_ikinci_arena_kurulur_yoksa_durur()
        {
            Seç("comboBox3", 2);
            Seç("comboBox2", 1);
            Yaz("comboBox7", "1");
            ui.Ata("kazanma1", 1);
            ui.Çağır("hedefKontrol");
            System.Threading.Timer ikinci = ui.Alan<System.Threading.Timer>("arenaSwitchTimer");
            Assert.NotNull(ikinci);
            ikinci.Dispose();
            ui.Ata("arenaSwitchTimer", null);

            Seç("comboBox2", 0);
            ui.Yap(() => ui.Alan<Button>("button1").Enabled = false);
            ui.Çağır("hedefKontrol");
            Assert.Null(ui.Alan<object>("arenaSwitchTimer"));
            Assert.True(Açık("button1"));
        }

        [Fact]
        public void Bekleme_mac_sayisinda_baslar_ve_yeni_turla_biter()
        {
            Process oyun = Oyun();
            ui.Yap(() => ui.Alan<CheckBox>("checkBox1").Checked = true);
            Yaz("label13", "2");
            Yaz("label79", "1");
            ui.Çağır("hedefKontrol");
            Assert.Null(ui.Alan<object>("waitTimer"));
            Yaz("label79", "2");
            ui.Çağır("hedefKontrol");
            Assert.NotNull(ui.Alan<object>("waitTimer"));
            Assert.True(ui.Oku(() => ui.Alan<Label>("label55").Visible));

            Yaz("label32", "0");
            Yaz("comboBox26", "3");
            Yaz("comboBox25", "4");
            Yaz("comboBox28", "5");
            Yaz("comboBox27", "6");
            ui.Form.TickWaitEnd(null);
            Assert.Null(ui.Alan<object>("waitTimer"));
            Assert.False(ui.Oku(() => ui.Alan<Label>("label55").Visible));
            Assert.Equal(new[] { "0", "3", "5" }, new[] { Metin("label79"), Metin("label13"), Metin("label32") });
            TaramaBaşladı();
            Tıkla("button2");
        }

        /// <summary>
        /// Waits until the worker started by Start runs the scan loop. With no template server it
        /// gets there through bsl's catch.
        /// </summary>
        void TaramaBaşladı()
        {
            for (int i = 0; i < 100 && !Metin("richTextBox1").Contains("Ekran bilgisi alınıyor"); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("Ekran bilgisi alınıyor", Metin("richTextBox1"));
        }

        /// <summary>
        /// Stop only suspends the worker threads, and the test domain cannot unload while one is
        /// alive. They end the way the program ends its scan loop: dng returns on a battle menu that
        /// shows the filter.
        /// </summary>
        public void Dispose()
        {
            foreach (string program in new[] { "Champions.exe", "http.server" })
            {
                Process.Start(new ProcessStartInfo("pkill", "-f " + program) { UseShellExecute = false }).WaitForExit();
            }
            Thread[] işler = new[] { "_thread1", "kontrolThread" }.Select(ad => ui.Alan<Thread>(ad)).Where(iş => iş != null && iş.IsAlive).ToArray();
            if (işler.Length > 0)
            {
                Bitmap menü = new Bitmap(1280, 720);
                using (Graphics g = Graphics.FromImage(menü))
                {
                    g.DrawImage(Şablon("svsmnü"), new Rectangle(690, 120, 120, 40));
                    g.DrawImage(Şablon("fltre"), new Rectangle(50, 530, 120, 40));
                }
                ui.Ata("svsmnü", Şablon("svsmnü"));
                ui.Ata("fltre", Şablon("fltre"));
                Form oyun = ui.Oku(() => new Form { Text = "Champions", FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual,
                    Location = new Point(1280, 0), ClientSize = new Size(1280, 720), BackgroundImage = menü });
                ui.Yap(oyun.Show);
                foreach (Thread iş in işler.Where(iş => (iş.ThreadState & (System.Threading.ThreadState.Suspended | System.Threading.ThreadState.SuspendRequested)) != 0))
                {
                    iş.Resume();
                }
                Assert.All(işler, iş => Assert.True(iş.Join(20000)));
                ui.Yap(oyun.Close);
            }
            ui.Dispose();
        }
    }
}
