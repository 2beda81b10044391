/*
 * Plays a sound file on a BackgroundWorker thread so that PlaySync does not block the caller. An
 * isPlaying flag turns overlapping Play calls into no-ops. Exceptions from setup or playback are
 * stored in PlayException instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.Media;

namespace Core.Setting.Tools
{
    class BackgroundPlayer : BackgroundWorker
    {
        private SoundPlayer player = new SoundPlayer();
        public Exception PlayException = null;
        private bool isPlaying;
        public BackgroundPlayer()
        {
            this.WorkerSupportsCancellation = true;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            try
            {
                player.PlaySync();
            }
            catch (Exception ex)
            {
                PlayException = ex;
            }
            // The flag is cleared after playback ends or fails, which allows the next Play call.
            isPlaying = false;

        }

        public bool Play(string soundLocation)
        {
            // A call during playback returns true without restarting the sound or switching to the
            // new file.
            if (isPlaying)
                return true;

            PlayException = null;
            try
            {
                player.SoundLocation = soundLocation;
                isPlaying = true;
                this.RunWorkerAsync();
                return true;
            }
            catch (Exception ex)
            {
                isPlaying = false;
                PlayException = ex;
                return false;
            }
        }

        /// <summary>
        /// Stops the player, requests cancellation, and resets the flag immediately.
        /// </summary>
        public void Stop()
        {
            player.Stop();
            this.CancelAsync();
            isPlaying = false;
        }
    }
}
