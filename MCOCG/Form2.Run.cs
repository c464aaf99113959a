/*
 * Drives the form's automation run. button1_Click checks the settings, locks the setup controls
 * and calls therbsl, which starts bsl on a new thread. bsl makes sure the game is running, starts
 * helper threads and then enters dng, a loop that matches template bitmaps against fresh screen
 * captures through SearchMtıkBölge and clicks whatever screen it recognises. Three
 * System.Threading.Timer callbacks use Invoke to move their work onto the UI thread, where they
 * count seconds and minutes, enforce a five-minute limit and restart the workers for a second
 * arena. button2_Click undoes the run: it disposes the timers, suspends the worker threads through
 * therdr and resets the counters and labels. The timer fields, sayac1 and dakika1, ikinciarena and
 * the thread fields _thread1, _thread3 and kontrolThread are shared between the UI thread and the
 * workers, with labels such as dakka serving as state that other methods read back.
 */
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Emgu.CV.Util;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace MCOCG
{
    public partial class Form2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stops the four timers, hides their labels, and resets kazanma1 and both win
        /// labels. Disposing a System.Threading.Timer stops future ticks, but a tick already queued
        /// can still run its Invoke after this. The fields are set to null so that the null checks
        /// elsewhere see a stopped timer. Any exception is swallowed, so a failure part way through
        /// leaves the later timers and labels untouched.
        /// </summary>
        private void timerst()
        {
            try
            {

                // Each timer is disposed and then nulled, so calling timerst twice, or after
                // button2_Click has already cleared some timers, finds null fields and skips them.
                if (waitTimer != null)
                {
                    waitTimer.Dispose();
                    waitTimer = null;
                }
               
                if (elapsedTimer != null)
                {
                    elapsedTimer.Dispose();
                    elapsedTimer = null;
                }
                if (limitTimer != null)
                {
                    limitTimer.Dispose();
                    limitTimer = null;
                }
                if (waitEndTimer != null)
                {
                    waitEndTimer.Dispose();
                    waitEndTimer = null;
                }

                // These are the clock and limit labels that UpdateElapsed and UpdateHeroLimit
                // write to; hiding them here is what button2_Click later reads back through
                // label23.Visible and label40.Visible.
                label23.Visible = false;
                dakka.Visible = false;
                label60.Visible = false;
                sanye.Visible = false;
                label40.Visible = false;

                // kazanma1 and the two label texts are reset together so that the shown win counts
                // start from "0" when a new run begins.
                kazanma1 = 0;
                kazandı2.Text = "0";
                kazandı22.Text = "0";
            }
            catch
            {

            }
        }



        /// <summary>
        /// Compares the text of comboBox5 with the minute label as plain strings, so the limit
        /// fires only on an exact textual match: "5" equals "5", but "05" never matches the "5"
        /// written by UpdateElapsed. On a match it stops the elapsed and limit timers, zeroes the
        /// counters through zmnsıf and hides the clock labels. Unlike UpdateHeroLimit, it leaves
        /// the worker threads running.
        /// </summary>
        private void UpdateMinuteLimit()
        {
            if (comboBox5.Text == dakka.Text)
            {
                // The elapsed timer is stopped before the counters are zeroed, so no later tick
                // can bring sanye and dakka back up; a tick already queued may still run once.
                if (elapsedTimer != null)
                {
                    elapsedTimer.Dispose();
                    elapsedTimer = null;
                }
                if (limitTimer != null)
                {
                    limitTimer.Dispose();
                    limitTimer = null;
                }
                zmnsıf();
                label23.Visible = false;
                dakka.Visible = false;
                label60.Visible = false;
                sanye.Visible = false;
                label40.Visible = false;
            }
        }
        /// <summary>
        /// Timer callback that runs on a thread-pool thread. Invoke blocks that thread until
        /// UpdateElapsed has finished on the UI thread, so the counters are only ever changed on
        /// the UI thread. Any exception from Invoke, for example once the form's handle no longer
        /// exists, is caught and dropped, so the timer keeps ticking without any sign of the error.
        /// </summary>
        public void TickElapsed(Object info)
        {
            // UI iş parçacığında tetikleyici ile UI öğelerini yeniden çiz
            try
            {
                this.Invoke(new Action(UpdateElapsed));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Counts one second per call and rolls the seconds over into minutes. Example: with sayac1
        /// at 59 and dakika1 at 2, a tick raises sayac1 to 60, which is reset to 0, and dakika1
        /// becomes 3, so the labels read 0 and 3.
        /// </summary>
        private void UpdateElapsed()
        {
            sayac1++;
            // When sayac1 reaches 60, this text is overwritten again inside the same UI call, so
            // "60" is never painted.
            sanye.Text = sayac1.ToString();
            if (sayac1 == 60)
            {
                // Both the field and the label are reset. UpdateHeroLimit and UpdateMinuteLimit
                // compare against dakka.Text rather than dakika1, so the label has to stay in step
                // with the field.
                sayac1 = 0;
                sanye.Text = sayac1.ToString();
                dakika1++;
                dakka.Text = dakika1.ToString();
            }
        }
        /// <summary>
        /// Same Invoke pattern as TickElapsed: the callback thread waits for UpdateHeroLimit on the
        /// UI thread, and an exception from Invoke is swallowed.
        /// </summary>
        public void TickHeroLimit(Object info)
        {
            // UI iş parçacığında tetikleyici ile UI öğelerini yeniden çiz
            try
            {
                this.Invoke(new Action(UpdateHeroLimit));
            } 
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// This is a fixed five-minute limit. When dakka reads "5", both timers stop, the
        /// counters reset, and the worker threads are suspended and started again.
        /// </summary>
        private void UpdateHeroLimit()
        {
            // This tests the label text rather than dakika1, so it fires only on a tick that sees
            // exactly "5". With both timers running, the first such tick stops the timers, and any
            // later tick finds the timers already null.
            if (dakka.Text == "5")
            {
                if (elapsedTimer != null)
                {
                    elapsedTimer.Dispose();
                    elapsedTimer = null;
                }
                if (limitTimer != null)
                {
                    limitTimer.Dispose();
                    limitTimer = null;
                }
                // The counters are zeroed after both timers are gone, so TickElapsed can no longer
                // raise them past the reset values, except for a tick that was already queued.
                zmnsıf();
                label23.Visible = false;
                label40.Visible = false;
                label60.Visible = false;
                dakka.Visible = false;
                sanye.Visible = false;
                // The old workers are suspended before therbsl creates new thread objects. therbsl
                // overwrites _thread1 and _thread3, so after it runs, the threads started earlier
                // could no longer be reached to suspend them.
                therdr();
                therbsl();
            }
        }

        /// <summary>
        /// Zeroes the seconds and minutes counters and their labels. Both callers run it on the UI
        /// thread from an Invoke, and it writes to the labels directly. An exception here is
        /// swallowed, which can leave the fields reset while a label still shows the old value.
        /// </summary>
        private void zmnsıf()
        {
            try
            {
                sayac1 = 0;
                sanye.Text = sayac1.ToString();
                dakika1 = 0;
                dakka.Text = dakika1.ToString();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Timer callback for the arena switch; it follows the same blocking Invoke and
        /// swallowed-exception pattern as the other Tick methods.
        /// </summary>
        public void TickArenaSwitch(Object info)
        {
            // UI iş parçacığında tetikleyici ile UI öğelerini yeniden çiz
            try
            {
                this.Invoke(new Action(UpdateArenaSwitch));
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Runs only once per timer: the timer disposes itself before doing anything else, so later
        /// ticks that were already scheduled find the field null. It then suspends the current
        /// workers, starts a fresh bsl thread and sets ikinciarena last.
        /// </summary>
        private void UpdateArenaSwitch()
        {
            if (arenaSwitchTimer != null)
            {
                arenaSwitchTimer.Dispose();
                arenaSwitchTimer = null;
            }
            therdr();
            therbsl();
            // ikinciarena is the flag that button2_Click and button1_Click clear. Here it is
            // written after the new worker has already been started by therbsl.
            ikinciarena = true;
        }

        /// <summary>
        /// Start button. The checkBox1 branch first requires the four pause boxes to parse, and the
        /// other branch skips that check. Both branches then require comboBox7 and comboBox10 to be
        /// non-empty. comboBox3 picks the mode: index 0 or an unknown mode starts nothing, the
        /// win-count mode also needs a non-zero comboBox7, and the hero mode does not. comboBox1
        /// must name an arena. When comboBox2 also names one, comboBox10 must be non-zero. On
        /// success it locks the setup controls, enables timer1, starts the worker through therbsl
        /// and copies the arena name into label7.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (checkBox1.Checked == false)
            {

                // An empty box does not show a message. The else branch further down fills it with
                // "0" and returns, so the user has to press Start again.
                if (comboBox7.Text != "" && comboBox10.Text != "")
                {
                    // Index 0 of comboBox3 is treated as "no mode chosen" and only shows a prompt.
                    if (comboBox3.SelectedIndex == 0)
                    {
                        MessageBox.Show("Hero Bitince veya Kazanma Sayısına Göreyi seçiniz");
                    }
                    else
                    {
                        // In this branch the mode is chosen by SelectedIndex, whereas the
                        // checkBox1 branch chooses it by comparing comboBox3.Text, so the two
                        // paths depend on the item order and on the item text respectively.
                        if (comboBox3.SelectedIndex == 2)
                        {
                            // A win count of "0" is rejected just like an empty box. This text
                            // check accepts any other non-empty text, including text that is not a
                            // number.
                            if (comboBox7.Text != "" && comboBox7.Text != "0")
                            {
                                if (comboBox1.SelectedIndex != 0)
                                {
                                    if (comboBox3.SelectedIndex != 0)
                                    {
                                        // A non-zero comboBox2 index means a second arena was
                                        // chosen, and only then does the second-arena win count in
                                        // comboBox10 have to be non-zero.
                                        if (comboBox2.SelectedIndex != 0)
                                        {
                                            if (comboBox10.Text != "" && comboBox10.Text != "0")
                                            {
                                                // timer1 is a WinForms timer, so its Tick handler
                                                // runs on the UI thread while the run is active.
                                                // button2_Click disables it again.
                                                timer1.Enabled = true;

                                                // Locking panel6 and the combo boxes keeps the
                                                // settings the workers read from changing while the
                                                // run is active. button2_Click unlocks them in the
                                                // same group.
                                                panel6.Enabled = false;
                                                comboBox17.Enabled = false;
                                                comboBox1.Enabled = false;
                                                comboBox2.Enabled = false;
                                                comboBox9.Enabled = false;
                                                comboBox3.Enabled = false;
                                                comboBox4.Enabled = false;
                                                comboBox5.Enabled = false;
                                                comboBox6.Enabled = false;
                                                comboBox11.Enabled = false;
                                                if (checkBox1.Checked == true)
                                                {
                                                    macvesaat();
                                                }
                                                comboBox23.Enabled = false;
                                                button1.Enabled = false;
                                                button2.Enabled = true;
                                                // therbsl starts the worker thread before
                                                // ikinciarena is cleared, whereas the branch without
                                                // a second arena clears the flag first and then
                                                // starts the worker.
                                                therbsl();
                                                // The flag is cleared only when the selected item
                                                // text is the win-count mode, so a run in hero mode
                                                // keeps whatever value ikinciarena had before.
                                                if (comboBox3.Text == "Kazanma Sayısına Göre")
                                                {
                                                    ikinciarena = false;

                                                }
                                                // label7 shows the first arena's name for the run
                                                // that just started.
                                                label7.Text = comboBox1.Text;
                                            }
                                            else
                                            {
                                                MessageBox.Show("2.arenada kaç maç kazanılması gerektiğini yazınız");
                                            }
                                        }
                                        else
                                        {
                                            // With no second arena chosen, comboBox10 is accepted
                                            // as long as it is non-empty, so a "0" there does not
                                            // block the start.
                                            timer1.Enabled = true;
                                            panel6.Enabled = false;
                                            comboBox23.Enabled = false;
                                            comboBox17.Enabled = false;
                                            comboBox1.Enabled = false;
                                            comboBox2.Enabled = false;
                                            comboBox9.Enabled = false;
                                            comboBox3.Enabled = false;
                                            comboBox4.Enabled = false;
                                            comboBox5.Enabled = false;
                                            comboBox6.Enabled = false;
                                            comboBox11.Enabled = false;
                                            if (checkBox1.Checked == true)
                                            {
                                                macvesaat();
                                            }
                                            button1.Enabled = false;
                                            button2.Enabled = true;
                                            if (comboBox3.Text == "Kazanma Sayısına Göre")
                                            {
                                                ikinciarena = false;

                                            }
                                            therbsl();
                                            label7.Text = comboBox1.Text;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Hero Bitince veya Kazanma Sayısına Göreyi seçiniz");
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Lütfen Arena Seçiniz.");
                                }

                            }
                            else
                            {
                                MessageBox.Show("1.arenada kaç maç kazanılması gerektiğini yazınız");
                            }
                        }
                        // This is a separate if rather than an else-if. It cannot also match after
                        // the index 2 branch, because SelectedIndex is read unchanged between the
                        // two checks.
                        if (comboBox3.SelectedIndex == 1)
                        {
                            if (comboBox1.SelectedIndex != 0)
                            {
                                if (comboBox3.SelectedIndex != 0)
                                {
                                    if (comboBox2.SelectedIndex != 0)
                                    {
                                        // Hero mode needs no first-arena win count, but it still
                                        // needs a non-zero second-arena count when comboBox2 names
                                        // a second arena.
                                        if (comboBox10.Text != "" && comboBox10.Text != "0")
                                        {
                                            timer1.Enabled = true;

                                            panel6.Enabled = false;
                                            comboBox17.Enabled = false;
                                            comboBox1.Enabled = false;
                                            comboBox2.Enabled = false;
                                            comboBox9.Enabled = false;
                                            comboBox3.Enabled = false;
                                            comboBox4.Enabled = false;
                                            comboBox5.Enabled = false;
                                            comboBox6.Enabled = false;
                                            comboBox11.Enabled = false;
                                            if (checkBox1.Checked == true)
                                            {
                                                macvesaat();
                                            }
                                            comboBox23.Enabled = false;
                                            button1.Enabled = false;
                                            button2.Enabled = true;
                                            therbsl();
                                            if (comboBox3.Text == "Kazanma Sayısına Göre")
                                            {
                                                ikinciarena = false;

                                            }
                                            label7.Text = comboBox1.Text;
                                        }
                                        else
                                        {
                                            MessageBox.Show("2.arenada kaç maç kazanılması gerektiğini yazınız");
                                        }
                                    }
                                    else
                                    {
                                        // Hero mode without a second arena starts right away:
                                        // neither comboBox7 nor comboBox10 is checked beyond being
                                        // non-empty.
                                        timer1.Enabled = true;
                                        panel6.Enabled = false;
                                        comboBox23.Enabled = false;
                                        comboBox17.Enabled = false;
                                        comboBox1.Enabled = false;
                                        comboBox2.Enabled = false;
                                        comboBox9.Enabled = false;
                                        comboBox3.Enabled = false;
                                        comboBox4.Enabled = false;
                                        comboBox5.Enabled = false;
                                        comboBox6.Enabled = false;
                                        comboBox11.Enabled = false;
                                        if (checkBox1.Checked == true)
                                        {
                                            macvesaat();
                                        }
                                        button1.Enabled = false;
                                        button2.Enabled = true;
                                        if (comboBox3.Text == "Kazanma Sayısına Göre")
                                        {
                                            ikinciarena = false;

                                        }
                                        therbsl();
                                        label7.Text = comboBox1.Text;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Hero Bitince veya Kazanma Sayısına Göreyi seçiniz");
                                }
                            }
                            else
                            {
                                MessageBox.Show("Lütfen Arena Seçiniz.");
                            }
                        }
                    }
                }
                else
                {
                    // Fills empty boxes with "0" and starts nothing. On the next press the boxes
                    // pass the non-empty test, and in win-count mode the "0" in comboBox7 then
                    // triggers the first-arena prompt.
                    if (comboBox7.Text == "")
                    {
                        comboBox7.Text = "0";
                    }
                    if (comboBox10.Text == "")
                    {
                        comboBox10.Text = "0";
                    }

                }
            }
            else
            {
                // The four pause boxes must hold whole numbers, each lower bound at most its upper
                // bound, as sttksfrl and sttksfrl2 draw from them.
                if (!int.TryParse(comboBox26.Text, out int enAz) || !int.TryParse(comboBox25.Text, out int enÇok) || enAz > enÇok
                    || !int.TryParse(comboBox28.Text, out int beklemeEnAz) || !int.TryParse(comboBox27.Text, out int beklemeEnÇok) || beklemeEnAz > beklemeEnÇok)
                {
                    // Shown when any of the four boxes fails to parse, or when either lower bound
                    // is greater than its upper bound, for example 8 in comboBox26 and 5 in
                    // comboBox25.
                    MessageBox.Show("Maç sayısına göre bekleme modunu kullanmak için maç sayısı ve bekleme süresi kutularını doldurunuz");
                }
                else
                {
                    // From here on this branch repeats the validation of the unchecked branch, but
                    // it selects the mode by item text.
                    if (comboBox7.Text != "" && comboBox10.Text != "")
                    {
                        if (comboBox3.SelectedIndex == 0)
                        {
                            MessageBox.Show("Hero Bitince veya Kazanma Sayısına Göreyi seçiniz");
                        }
                        else
                        {
                            // The mode is matched against literal item text. If comboBox3 holds
                            // text that matches neither literal, this branch starts nothing and
                            // shows no message.
                            if (comboBox3.Text == "Kazanma Sayısına Göre")
                            {
                                if (comboBox7.Text != "" && comboBox7.Text != "0")
                                {
                                    if (comboBox1.SelectedIndex != 0)
                                    {
                                        if (comboBox3.SelectedIndex != 0)
                                        {
                                            if (comboBox2.SelectedIndex != 0)
                                            {
                                                if (comboBox10.Text != "" && comboBox10.Text != "0")
                                                {
                                                    timer1.Enabled = true;

                                                    panel6.Enabled = false;
                                                    comboBox17.Enabled = false;
                                                    comboBox1.Enabled = false;
                                                    comboBox2.Enabled = false;
                                                    comboBox9.Enabled = false;
                                                    comboBox3.Enabled = false;
                                                    comboBox4.Enabled = false;
                                                    comboBox5.Enabled = false;
                                                    comboBox6.Enabled = false;
                                                    comboBox11.Enabled = false;
                                                    // Inside the checkBox1 branch this condition holds,
                                                    // so macvesaat runs before the worker starts. What
                                                    // macvesaat does is not defined in this code.
                                                    if (checkBox1.Checked == true)
                                                    {
                                                        macvesaat();
                                                    }
                                                    comboBox23.Enabled = false;
                                                    button1.Enabled = false;
                                                    button2.Enabled = true;
                                                    therbsl();
                                                    if (comboBox3.Text == "Kazanma Sayısına Göre")
                                                    {
                                                        ikinciarena = false;

                                                    }
                                                    label7.Text = comboBox1.Text;
                                                }
                                                else
                                                {
                                                    MessageBox.Show("2.arenada kaç maç kazanılması gerektiğini yazınız");
                                                }
                                            }
                                            else
                                            {
                                                timer1.Enabled = true;
                                                panel6.Enabled = false;
                                                comboBox23.Enabled = false;
                                                comboBox17.Enabled = false;
                                                comboBox1.Enabled = false;
                                                comboBox2.Enabled = false;
                                                comboBox9.Enabled = false;
                                                comboBox3.Enabled = false;
                                                comboBox4.Enabled = false;
                                                comboBox5.Enabled = false;
                                                comboBox6.Enabled = false;
                                                comboBox11.Enabled = false;
                                                if (checkBox1.Checked == true)
                                                {
                                                    macvesaat();
                                                }
                                                button1.Enabled = false;
                                                button2.Enabled = true;
                                                if (comboBox3.Text == "Kazanma Sayısına Göre")
                                                {
                                                    ikinciarena = false;

                                                }
                                                therbsl();
                                                label7.Text = comboBox1.Text;
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("Hero Bitince veya Kazanma Sayısına Göreyi seçiniz");
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Lütfen Arena Seçiniz.");
                                    }

                                }
                                else
                                {
                                    MessageBox.Show("1.arenada kaç maç kazanılması gerektiğini yazınız");
                                }
                            }

                            // A separate if; it cannot also match after the win-count branch,
                            // because the two literals differ.
                            if (comboBox3.Text == "Hero Bitene Kadar")
                            {
                                if (comboBox1.SelectedIndex != 0)
                                {
                                    if (comboBox3.SelectedIndex != 0)
                                    {
                                        if (comboBox2.SelectedIndex != 0)
                                        {
                                            // As in the unchecked path, a second arena needs a
                                            // non-zero comboBox10 count before anything starts.
                                            if (comboBox10.Text != "" && comboBox10.Text != "0")
                                            {
                                                timer1.Enabled = true;

                                                panel6.Enabled = false;
                                                comboBox17.Enabled = false;
                                                comboBox1.Enabled = false;
                                                comboBox2.Enabled = false;
                                                comboBox9.Enabled = false;
                                                comboBox3.Enabled = false;
                                                comboBox4.Enabled = false;
                                                comboBox5.Enabled = false;
                                                comboBox6.Enabled = false;
                                                comboBox11.Enabled = false;
                                                if (checkBox1.Checked == true)
                                                {
                                                    macvesaat();
                                                }
                                                comboBox23.Enabled = false;
                                                button1.Enabled = false;
                                                button2.Enabled = true;
                                                therbsl();
                                                if (comboBox3.Text == "Kazanma Sayısına Göre")
                                                {
                                                    ikinciarena = false;

                                                }
                                                label7.Text = comboBox1.Text;
                                            }
                                            else
                                            {
                                                MessageBox.Show("2.arenada kaç maç kazanılması gerektiğini yazınız");
                                            }

                                        }
                                        else
                                        {
                                            // Second-arena count not required here, because
                                            // comboBox2 is at index 0.
                                            timer1.Enabled = true;
                                            panel6.Enabled = false;
                                            comboBox23.Enabled = false;
                                            comboBox17.Enabled = false;
                                            comboBox1.Enabled = false;
                                            comboBox2.Enabled = false;
                                            comboBox9.Enabled = false;
                                            comboBox3.Enabled = false;
                                            comboBox4.Enabled = false;
                                            comboBox5.Enabled = false;
                                            comboBox6.Enabled = false;
                                            comboBox11.Enabled = false;
                                            if (checkBox1.Checked == true)
                                            {
                                                macvesaat();
                                            }
                                            button1.Enabled = false;
                                            button2.Enabled = true;
                                            if (comboBox3.Text == "Kazanma Sayısına Göre")
                                            {
                                                ikinciarena = false;

                                            }
                                            therbsl();
                                            label7.Text = comboBox1.Text;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("Hero Bitince veya Kazanma Sayısına Göreyi seçiniz");
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Lütfen Arena Seçiniz.");
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same "0" fill as the unchecked branch; the user must press Start again.
                        if (comboBox7.Text == "")
                        {
                            comboBox7.Text = "0";
                        }
                        if (comboBox10.Text == "")
                        {
                            comboBox10.Text = "0";
                        }

                    }

                }

            }

        }
        /// <summary>
        /// Resets the per-run display and counters, stops the timers and makes sure the game is
        /// running. With checkBox1 set, it first draws a random match count into label13 and a
        /// random pause length into label32 from the four pause boxes.
        /// </summary>
        public void sttksfrl()
        {
            if (checkBox1.Checked == true)
            {
                // Convert.ToInt32 throws FormatException on text that is not a number.
                // button1_Click checked these boxes with TryParse at Start, but they are read
                // again here, and nothing in this method catches the exception.
                int enAz = Convert.ToInt32(comboBox26.Text);
                int enÇok = Convert.ToInt32(comboBox25.Text);

                Random rndMaç = new Random();
                // Random.Next(min, max) includes min and excludes max. With 3 and 6 it returns 3,
                // 4 or 5, and with equal bounds, such as 4 and 4, it returns 4. A lower bound
                // greater than the upper bound throws ArgumentOutOfRangeException.
                label13.Text = Convert.ToString(rndMaç.Next(enAz, enÇok));

                int beklemeEnAz = Convert.ToInt32(comboBox28.Text);
                int beklemeEnÇok = Convert.ToInt32(comboBox27.Text);

                Random rndBekleme = new Random();
                // The pause length uses the same half-open range: bounds of 10 and 20 give a value
                // from 10 to 19.
                label32.Text = Convert.ToString(rndBekleme.Next(beklemeEnAz, beklemeEnÇok));
            }

            label31.Visible = false;
            label59.Visible = false;
            label54.Visible = false;
            label55.Visible = false;
            saniyegs.Visible = false;
            dakikags.Visible = false;
            // Only the second-arena win count is cleared here. timerst, called next, also clears
            // kazanma1 and kazandı2.
            kazanma2 = 0;
            kazandı22.Text = "0";
            // Stops all four timers, so the clock does not keep counting across the reset.
            timerst();

            // Oyun çalışıyor mu kontrol et
            if (!OyunAcikMi())
            {
                BaslatVeDogrula();
                richTextBox1.SelectedText = " ====> Oyun kapalı, oyun açılıyor. Lütfen bekleyiniz" + Environment.NewLine;
            }
            else
            {
                richTextBox1.SelectedText = " ====> Oyun zaten açık. Bot başlıyor..." + Environment.NewLine;
            }
            // Scrolls the log to its newest line.
            richTextBox1.ScrollToCaret();

            // These four fields are zeroed last, after the game check, so nothing that ran above
            // sees them cleared yet.
            krstlok = 0;
            ittiyardmok = 0;
            fltreok = 0;
            yldzscok = 0;
        }
        /// <summary>
        /// Does the same resets as sttksfrl, but without stopping the timers or checking the game,
        /// so Stop never launches the game. With checkBox1 set, it still draws new random values
        /// from the pause boxes that Start accepted.
        /// </summary>
        public void sttksfrl2()
        {
            // The boxes are parsed again with Convert.ToInt32. If their text was changed to
            // something that is not a number after Start, FormatException reaches button2_Click,
            // which does not catch it, and the reset stops part way through.
            if (checkBox1.Checked == true)
            {
                int enAz = Convert.ToInt32(comboBox26.Text);
                int enÇok = Convert.ToInt32(comboBox25.Text);

                Random rndMaç = new Random();
                // Same half-open range as sttksfrl: the upper bound is never drawn.
                label13.Text = Convert.ToString(rndMaç.Next(enAz, enÇok));

                int beklemeEnAz = Convert.ToInt32(comboBox28.Text);
                int beklemeEnÇok = Convert.ToInt32(comboBox27.Text);

                Random rndBekleme = new Random();
                label32.Text = Convert.ToString(rndBekleme.Next(beklemeEnAz, beklemeEnÇok));
            }

            label31.Visible = false;
            label59.Visible = false;
            label54.Visible = false;
            label55.Visible = false;
            saniyegs.Visible = false;
            dakikags.Visible = false;
            kazanma2 = 0;
            kazandı22.Text = "0";
            krstlok = 0;
            ittiyardmok = 0;
            fltreok = 0;
            yldzscok = 0;
        }


        /// <summary>
        /// This is the Stop button. It stops the timers, suspends the worker threads,
        /// resets counters and the error fields, and re-enables setup. timerst disposes the same
        /// timers again, so the visible-label check only decides whether they stop before timer1 is
        /// disabled. therdr runs before sttksfrl2, so the workers are already paused when the
        /// labels reset.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            if (label23.Visible == true || label40.Visible == true)
            {
                if (elapsedTimer != null)
                {
                    elapsedTimer.Dispose();
                    elapsedTimer = null;
                }
                if (limitTimer != null)
                {
                    limitTimer.Dispose();
                    limitTimer = null;
                }
            }
            // hata and res are cleared together with timer1, so the next run starts from zero.
            hata = 0;
            res = 0;
            timer1.Enabled = false;
            ikinciarena = false;
            label41.Visible = false;
            comboBox23.Enabled = true;
            comboBox9.Enabled = true;
            // timerst disposes the same timers as the block above, and also waitTimer and
            // waitEndTimer, which the label check does not cover.
            timerst();
            therdr();
            sttksfrl2();
            // Resets the counter shown in label79 to "0".
            label79.Text = "0";
            comboBox17.Enabled = true;
            comboBox11.Enabled = true;
            panel6.Enabled = true;
            // These labels are hidden again after timerst has hidden most of them; label40 and
            // label23 are what the next Stop press checks.
            label23.Visible = false;
            label40.Visible = false;
            dakka.Visible = false;
            label60.Visible = false;
            sanye.Visible = false;
            button2.Enabled = false;
            button1.Enabled = true;
            comboBox5.Enabled = true;
            comboBox6.Enabled = true;
            // comboBox4 is re-enabled only when comboBox2 is not at index 0: with no 2nd arena,
            // comboBox2's handler keeps it disabled.
            if (comboBox2.SelectedIndex != 0)
            {
                comboBox1.Enabled = true;
                comboBox2.Enabled = true;
                comboBox3.Enabled = true;
                comboBox4.Enabled = true;
            }
            else
            {
                comboBox1.Enabled = true;
                comboBox2.Enabled = true;
                comboBox3.Enabled = true;
            }
        }
        /// <summary>
        /// Creates two thread objects but starts only _thread1, which runs bsl; bsl then calls dng
        /// on that same thread. Because _thread3 is never started here, IsAlive is false for it,
        /// and therdr skips it. Each call replaces both fields, so threads started earlier stay
        /// reachable only until the next call.
        /// </summary>
        private void therbsl()
        {
            _thread3 = new System.Threading.Thread(dng);
            _thread1 = new System.Threading.Thread(bsl);
            _thread1.Start();
        }

        /// <summary>
        /// The threads are suspended, not ended. A suspended thread stays where it stopped until the
        /// program closes; as a background thread it does not keep the program open. Only the
        /// thread last stored in kontrolThread is suspended; earlier ones started by dng or bsl are
        /// not touched here.
        /// </summary>
        private void therdr()
        {
            // _thread1 null veya başlatılmamış olsa bile, belirli bir iş parçacığı varsa askıya al
            if (_thread1 != null && _thread1.IsAlive)
            {
                // Marking the thread as background before suspending it means a thread left
                // suspended does not keep the process alive when the form closes.
                _thread1.IsBackground = true;
                _thread1.Suspend();
            }

            if (_thread3 != null && _thread3.IsAlive)
            {
                _thread3.IsBackground = true;
                _thread3.Suspend();
            }

            // kontrolThread durumunu doğrudan kontrol et
            if (kontrolThread != null && kontrolThread.IsAlive)
            {
                // Only the newest thread stored in kontrolThread reaches this point; the
                // oyunKontrol, saatli and hedefKontrol threads that were overwritten earlier keep
                // running.
                kontrolThread.IsBackground = true;
                kontrolThread.Suspend();
            }
        }

        /// <summary>
        /// This is the worker entry, started by therbsl on _thread1. It loads the template images,
        /// opens the game if it is not running, starts two oyunKontrol threads 1.5 s apart, then runs
        /// dng on the same thread. It returns only when dng does.
        /// </summary>
        public void bsl()
        {
            try
            {
                // The three template loaders run on the worker thread before any screen check, so
                // the template fields that dng reads are set up here first.
                downloadimage();
                downloadimage2();
                downloadimage3();

                // The log message is sent through Invoke only after the launch call returns,
                // because this code runs off the UI thread.
                if (!OyunAcikMi())
                {
                    BaslatVeDogrula();
                    this.Invoke(new Action(() =>
                    {
                        richTextBox1.SelectedText = " ====> Oyun açılıyor. Lütfen bekleyiniz" + Environment.NewLine;
                    }));
                } 
                else
                {
                    this.Invoke(new Action(() =>
                    {
                        richTextBox1.SelectedText = " ====> Oyun açık. Bot başlıyor.." + Environment.NewLine;
                    }));

                }
                // A separate Invoke scrolls the log after either message has been written.
                this.Invoke(new Action(richTextBox1.ScrollToCaret));

                // A two-second pause, then two oyunKontrol threads 1.5 s apart. kontrolThread ends
                // up holding only the second one.
                Thread.Sleep(2000);
                for (int i = 1; i <= 2; i++)
                {
                    kontrolThread = new System.Threading.Thread(oyunKontrol);
                    kontrolThread.Start();
                    Thread.Sleep(1500);
                }
                // dng normally does not return, so this worker thread stays inside its loop for
                // the rest of the run.
                dng();
            }
            catch (Exception)
            {
                // An exception from the template loading, the launch or the Invoke calls above
                // still leads into dng, so the scan loop starts even after a failed setup. An
                // exception thrown by this second dng call is not caught here.
                dng();
            }
        }

        /// <summary>
        /// This is the main scan loop. Each pass starts a fresh hedefKontrol thread, then checks a
        /// fixed list of screens in order and acts on every one that matches, so several branches can
        /// fire in one pass. The loop is left only through the return in the battle-menu check or
        /// through an exception.
        /// </summary>
        public void dng()
        {
            // The first log line is written before any helper thread starts. Invoke blocks this
            // worker until the UI thread has handled it.
            this.Invoke(new Action(() =>
            {
                richTextBox1.SelectedText = " ====> Ekran bilgisi alınıyor" + Environment.NewLine;
                richTextBox1.ScrollToCaret();
            }));
            try
            {
                // Three saatli threads are started 1.1 s apart before the loop. kontrolThread keeps
                // only the last one, so therdr can suspend only that one.
                for (int i = 1; i <= 3; i++)
                {
                    kontrolThread = new System.Threading.Thread(saatli);
                    kontrolThread.Start();
                    Thread.Sleep(1100);
                }
            }
            catch (Exception)
            {

            }
            // dngü is reset once per entry into dng, before the loop starts.
            dngü = 0;
            // chmp is passed as the windowTitle argument to every search call in the loop.
            string chmp = "Champions";
            try
            {
                while (true)
                {
                    try
                    {
                        // A new hedefKontrol thread starts on every pass without waiting for the
                        // previous one. kontrolThread is overwritten each time, so only the newest is
                        // reachable.
                        kontrolThread = new System.Threading.Thread(hedefKontrol); // Yeni bir thread başlat
                        kontrolThread.Start();
                    }
                    catch (Exception)
                    {
                    }
                    // 1.1 - Dövüş (ESC) Ekranı kontrolü
                    if (SearchMtıkBölge("", chmp, dvspcyeni, 0.9, 450, 40, 535, 145))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Dövüş" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        dövüş();
                    }

                    // 1.2 - Savaş butonu arama
                    if (SearchMtıkBölge("", chmp, svspcyni, 0.8, 455, 80, 350, 220))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Savas butonu bulundu" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        SearchMtıkTık("", "", svspcyni, 0.9, false);
                    }

                    // 1.3 - Savaş ekranı ve arena seçimi kontrol

                    if (SearchMtıkBölge("", chmp, svsmnü, 0.9, 490, 90, 516, 175))// savaş menüsü açık mı
                    {



                        // Finding the filter template while the battle menu is open ends dng
                        // through return, and with it bsl and the worker thread. Helper threads
                        // already started are separate threads, so this return does not stop them.
                        if (SearchMtıkBölge("", chmp, fltre, 0.7, 20, 497, 200, 110)) { return; }



                        // The arena template is accepted at 0.6, the loosest threshold in this
                        // loop. When it is not seen, the list is dragged right to left along y =
                        // 429 and the loop waits one second before the next pass looks again.
                        if (SearchMtıkBölge("", chmp, arenasc, 0.6, 815, 217, 470, 360))
                        {
                            this.Invoke(new Action(() =>
                            {
                                richTextBox1.SelectedText = " ====> Savas Menüsü bulundu" + Environment.NewLine;
                                richTextBox1.ScrollToCaret();
                            }));
                            SearchMtıkTık("", "", arenasc, 0.6, false);
                        }

                        else
                        {
                            // The drag runs from x 1178 to x 160 at a constant y of 429, which is
                            // a horizontal swipe of 1018 pixels.
                            DragMouse(1178, 429, 160, 429);
                            Thread.Sleep(1000);
                        }
                    }
                    // 1.4 - Arena seçimi
                    if (SearchMtıkBölge("", chmp, cklevrenpcyeni, 0.9, 366, 114, 373, 153))//savaş ekranındasınız
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Arena seçimi yapılıyor" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        arenasec();

                    }

                    // 1.5 - Filtreleme ve takım düzenlemesi
                    if (SearchMtıkBölge("", chmp, fltre, 0.7, 10, 490, 200, 110))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Hero seçimi yapılıyor" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        sec();
                    }
                    // A match on krtarld clicks a different template, krtrldsvs, with the lower
                    // 0.7 threshold.
                    if (SearchMtıkBölge("", chmp, krtarld, 0.8, 356, 211, 664, 494))
                    {
                        SearchMtıkTık("", "", krtrldsvs, 0.7, false);
                    }
                    // Devam penceresi arama
                    if (SearchMtıkBölge("", chmp, devmdvs, 0.7, 22, 611, 1279, 125))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Devam" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        // If the arena-selection screen is visible at the same time, the continue
                        // click is skipped, so the arena step above handles that screen instead.
                        if (SearchMtıkBölge("", chmp, cklevrenpcyeni, 0.9, 366, 114, 373, 153)) { }
                        else
                        {
                            SearchMtıkTık("", "", devmdvs, 0.7, false);
                            Sleep(1000);
                        }
                    }

                    // Onayla penceresi arama
                    if (SearchMtıkBölge("", chmp, onaylayenipc, 0.9, 22, 611, 1279, 125))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Sınıf üstünlüğü yapılıyor" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        Bitmap s1 = PixelSearcher.CaptureVisibleRegion();
                        OptimizeHeroOrder(s1);
                        SearchMtıkTık("", "", onaylayenipc, 0.9, false);
                    }

                    // Tekrar bağlantı arama
                    if (SearchMtıkBölge("", chmp, tkrrbglnpcyeni, 0.8, 356, 211, 664, 494))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Baglantı koptu yada başka bir cihazdan giriş yapıldı" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        tkrrbgln();
                    }

                    // Kapatma penceresi arama
                    if (SearchMtıkBölge("", chmp, kptpcyeni, 0.7, 623, 35, 677, 725))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Bilgi ekranı kapatılıyor" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        SearchMtıkTık("", "", kptpcyeni, 0.7, false);
                    }




                    // SearchMtık takes no region, unlike SearchMtıkBölge, and a match here runs
                    // the same sec step as the filter check.
                    if (SearchMtık("", chmp, ebulpc, 0.7, false))
                    {

                        sec();
                    }


                    // After clicking the next-fight button the loop pauses 300 ms before the
                    // remaining checks.
                    if (SearchMtık("", chmp, srdkdvs, 0.7, false))
                    {
                        this.Invoke(new Action(() =>
                        {
                            richTextBox1.SelectedText = " ====> Sıradaki dövüş" + Environment.NewLine;
                            richTextBox1.ScrollToCaret();
                        }));
                        SearchMtıkTık("", "", srdkdvs, 0.7, false);
                        Thread.Sleep(300);
                    }


                    // When msbka matches, the next-fight button is looked for again. If it is
                    // missing, a click lands near (802, 520), with -10 and 10 passed to
                    // ClickAtRandom as its range.
                    if (SearchMtık("", chmp, msbka, 0.8, false))
                    {
                        if (SearchMtık("", chmp, srdkdvs, 0.7, false))
                        {
                            this.Invoke(new Action(() =>
                            {
                                richTextBox1.SelectedText = " ====> Sıradaki dövüş" + Environment.NewLine;
                                richTextBox1.ScrollToCaret();
                            }));
                            SearchMtıkTık("", "", srdkdvs, 0.7, false);
                            Thread.Sleep(300);
                        }
                        else
                        {
                            this.Invoke(new Action(() =>
                            {
                                richTextBox1.SelectedText = " ====> Sıradaki dövüş (Buton yok)" + Environment.NewLine;
                                richTextBox1.ScrollToCaret();
                            }));
                            ClickAtRandom(802, 520, -10, 10);
                        }
                    }

                    // When the next-series screen is showing, an active get button takes priority
                    // over the next-series button.
                    if (SearchMtıkBölge("", chmp, snrkiseri, 0.9, 22, 611, 1279, 125))
                    {
                        if (SearchMtık("", chmp, albtn, 0.9, false))
                        {
                            this.Invoke(new Action(() =>
                            {
                                richTextBox1.SelectedText = " ====> Al buton aktif " + Environment.NewLine;
                                richTextBox1.ScrollToCaret();
                            }));
                            SearchMtıkTık("", "", albtn, 0.9, false);
                            Thread.Sleep(300);
                        }
                        else
                        {
                            this.Invoke(new Action(() =>
                            {
                                richTextBox1.SelectedText = " ====> Sonraki seri" + Environment.NewLine;
                                richTextBox1.ScrollToCaret();
                            }));
                            SearchMtıkTık("", "", snrkiseri, 0.9, false);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // After an exception the loop is not resumed. One more hedefKontrol thread is started
                // and dng returns.
                kontrolThread = new System.Threading.Thread(hedefKontrol);
                kontrolThread.Start();
            }
        }




        /// <summary>
        /// Checks whether img appears inside one rectangle of the current visible
        /// capture, and returns true when the best normalized-correlation score is above accuracy.
        /// x and y give the top-left corner, while width and height are sizes rather than right and
        /// bottom edges. Every exception ends in false, including a template larger than the
        /// clipped region, so a caller cannot tell "not on screen" apart from "search failed".
        /// </summary>
        public bool SearchMtıkBölge(string className, string windowTitle, Bitmap img, double accuracy,
       int x, int y, int width, int height)
        {
            Bitmap croppedBitmap = null;
            Image<Bgr, byte> sourceImage = null, targetImage = null;
            try
            {
                // While dovuste is set, every call returns false without capturing, so every
                // region check in dng fails for as long as it stays set.
                if (dovuste) return false;

                // 1. Window'un şu anki ekran görüntüsünü al
                Bitmap fullBitmap = PixelSearcher.CaptureVisibleRegion();

                if (fullBitmap == null)
                {
                    Console.WriteLine("Görüntü alınamadı.");
                    return false;
                }

                // 2. Otomatik pencere boyutunu al
                int windowWidth = fullBitmap.Width;
                int windowHeight = fullBitmap.Height;

                // 3. Girilen alanın ekran dışına çıkmadığından emin ol
                int safeX = Math.Max(0, x);
                int safeY = Math.Max(0, y);
                int safeWidth = Math.Min(width, windowWidth - safeX);
                int safeHeight = Math.Min(height, windowHeight - safeY);

                // Eğer alan tamamen dışarı çıkıyorsa, işlemi iptal et
                if (safeWidth <= 0 || safeHeight <= 0)
                {
                    Console.WriteLine("Arama alanı görünür ekran dışında, atlandı.");
                    fullBitmap.Dispose();
                    return false;
                }

                // 4. Sadece belirlenen alanı kes
                Rectangle cropArea = new Rectangle(safeX, safeY, safeWidth, safeHeight);
                // Clone copies only cropArea into a new bitmap, so the full capture can be
                // disposed straight away.
                croppedBitmap = fullBitmap.Clone(cropArea, fullBitmap.PixelFormat);

                // 5. Kapsamlı nesneleri temizle
                fullBitmap.Dispose();

                // 6. Hedef görüntüyü ve kırpılmış alanı OpenCV uyumlu hale getir
                sourceImage = new Image<Bgr, byte>(croppedBitmap);
                // img is never disposed in this method. Callers pass the same template
                // bitmaps on every pass.
                targetImage = new Image<Bgr, byte>(img);

                // 7. PictureBox'ları güncelle (varsa)
                this.Invoke(new Action(() =>
                {
                    if (pictureBox9.Image != null)
                        pictureBox9.Image.Dispose();
                    pictureBox9.Image = (Image)img.Clone();

                    if (pictureBox8.Image != null)
                        pictureBox8.Image.Dispose();
                    pictureBox8.Image = (Image)croppedBitmap.Clone();
                }));

                // 8. Template matching işlemini gerçekleştir
                using (Image<Gray, float> results = sourceImage.MatchTemplate(targetImage, TemplateMatchingType.CcoeffNormed))
                {
                    double[] minValores, maxValores;
                    Point[] minLoc, maxLoc;
                    // MinMax returns one value per channel. The result image is single-channel
                    // Gray, so index 0 holds the best score for the whole region.
                    results.MinMax(out minValores, out maxValores, out minLoc, out maxLoc);

                    // 9. Kaynakları serbest bırak
                    sourceImage.Dispose();
                    targetImage.Dispose();
                    croppedBitmap.Dispose();

                    // 10. Eşleşme doğruluğunu kontrol et
                    return maxValores[0] > accuracy;
                }
            }
            catch (Exception ex)
            {
                // The message goes to the console only. Each object that was already created is
                // disposed, and the caller just sees false.
                Console.WriteLine("Hata: " + ex.Message);
                croppedBitmap?.Dispose();
                sourceImage?.Dispose();
                targetImage?.Dispose();
                return false;
            }
        }

    }
}
