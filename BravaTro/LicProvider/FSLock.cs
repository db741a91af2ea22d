/*
 * Provides a cross-process mutex keyed by a GUID, held while a file named after that GUID exists
 * in the temp directory. The constructor blocks until it creates the file exclusively, polling at
 * random intervals, and Dispose deletes it, so instances belong in a using block. A lock file
 * whose last write time stays unchanged longer than the idle timeout is treated as abandoned and
 * deleted.
 */
using System;
using System.IO;
using System.Threading;

namespace BravaTro.LicProvider
{
    public class FSLock : IDisposable
    {
        private static readonly TimeSpan WaitTimeout = TimeSpan.FromMinutes(1);
        private static readonly Random Random = new Random();

        private readonly Guid _id;
        private readonly TimeSpan _idleTimeout;

        public FSLock(Guid id, TimeSpan idleTimeout)
        {
            _id = id;
            _idleTimeout = idleTimeout;
            Lock();
        }

        private string FileName()
        {
            return string.Format("{0:D}.lock", _id);
        }

        private string FilePath()
        {
            return Path.Combine(Path.GetTempPath(), FileName());
        }

        /// <summary>
        /// FileMode.CreateNew fails with IOException when the file already exists, which is how an
        /// existing holder is detected.
        /// </summary>
        private bool CreateFile()
        {
            try
            {
                var file = File.Open(FilePath(), FileMode.CreateNew, FileAccess.Write, FileShare.None);
                file.Close();
                return true;
            }
            catch(IOException)
            {
                return false;
            }
        }

        private DateTime? FileCreationTime()
        {
            var creationDate = File.GetLastWriteTime(FilePath());
            // File.GetLastWriteTime returns a 1601 date for a missing file, so anything at or
            // before 1900 maps to null.
            return creationDate <= new DateTime(1900, 1, 1) ? (DateTime?) null : creationDate;
        }

        private void Lock()
        {
            var idleTime = TimeSpan.Zero;
            var lockTime = TimeSpan.Zero;

            while (!CreateFile())
            {
                // The check runs before each sleep, so the total wait can exceed one minute by up
                // to one interval.
                if(lockTime > WaitTimeout)
                    throw new TimeoutException();

                var originalFileCreationTime = FileCreationTime();
                var wait = TimeSpan.FromMilliseconds(Random.Next(500,1000));
                Thread.Sleep(wait);
                lockTime += wait;

                // A vanished or rewritten file resets idle time; with a 5-second idle timeout and
                // waits near 750 ms, about seven unchanged polls lead to deletion.
                bool isChanged = originalFileCreationTime == null || originalFileCreationTime != FileCreationTime();
                if (isChanged)
                    idleTime = TimeSpan.Zero;
                else
                {
                    idleTime += wait;
                    if(idleTime > _idleTimeout)
                    {
                        Unlock();
                        idleTime = TimeSpan.Zero;
                    }
                }
            }
        }

        private void Unlock()
        {
            File.Delete(FilePath());
        }

        public void Dispose()
        {
            Unlock();
        }
    }
}
