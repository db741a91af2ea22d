/*
 * Keeps a map from public-key strings to the time each was last confirmed, stored as XML in the
 * temp directory so separate processes share it. ContainsKey reads the file and treats entries
 * seven days old or more as absent. Add rereads the file, sets one entry and writes the whole map
 * back with optimistic concurrency: the file's last write time, captured before reading, must be
 * unchanged at write time, or the map is merged with the newer contents and the write retried.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace BravaTro.LicProvider
{
    public class LicServiceCache
    {
        private const string FileName = "2FB199A2-DE94-4488-AFDA-18971002FB41.xml";
        private readonly TimeSpan ExpirationTime = TimeSpan.FromDays(7);
        private readonly Guid WriteLockId = new Guid("3038E87A-9974-4414-9192-5EC8DD5D2243");

        private string CreateFilePath(string fileName)
        {
            return Path.Combine(Path.GetTempPath(), fileName);
        }

        private string FilePath()
        {
            return CreateFilePath(FileName);
        }

        /// <summary>
        /// Never throws: a missing or unparseable file yields an empty map, entries lacking either
        /// element or with a non-integer date are skipped, a later duplicate key overwrites an
        /// earlier one, and an exception mid-loop returns the entries parsed so far.
        /// </summary>
        private IDictionary<string, DateTime> Read()
        {
            var result = new Dictionary<string, DateTime>();
            try
            {
                var path = FilePath();
                if (!File.Exists(path))
                    return result;

                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);

                var root = doc.DocumentElement;
                if (root == null)
                    return result;

                var entries = root.SelectNodes("/cache/entry");
                if (entries == null)
                    return result;

                foreach (XmlNode entry in entries)
                {
                    var publicKeyElement = entry.SelectSingleNode("publicKey");
                    if (publicKeyElement == null)
                        continue;

                    var publicKey = publicKeyElement.InnerText;

                    var checkDateElement = entry.SelectSingleNode("checkDate");
                    if (checkDateElement == null)
                        continue;

                    var checkDateStr = checkDateElement.InnerText;
                    int checkDateInt;
                    if (!int.TryParse(checkDateStr, out checkDateInt))
                        continue;

                    var checkDate = TimestampToDate(checkDateInt);
                    result[publicKey] = checkDate;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Dates are stored as integer timestamps of the UTC time and converted back to local time
        /// when read.
        /// </summary>
        private static long DateToTimestamp(DateTime date)
        {
            var mqlDateTime = new MqlDateTime(date.ToUniversalTime());
            return mqlDateTime.IntValue;
        }

        private static DateTime TimestampToDate(int dateInt)
        {
            var mqlDateTime = MqlDateTime.ToDateTime(dateInt);
            return mqlDateTime.ToLocalTime();
        }

        private string DataToXmlString(IEnumerable<KeyValuePair<string, DateTime>> data)
        {
            var items = string.Join("", data.Select(kv => string.Format(
                @"<entry>
  <publicKey>{0}</publicKey>
  <checkDate>{1}</checkDate>
</entry>
",
                kv.Key,
                DateToTimestamp(kv.Value))));

            return string.Format(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
<cache>
{0}
</cache>
",
                items);
        }

        /// <summary>
        /// The new file is written to a temporary path outside the lock, then moved into place
        /// under the write lock only if the last write time still matches; File.Move fails on an
        /// existing target, hence the delete when a file was there before.
        /// </summary>
        private void MergeAndWrite(IDictionary<string, DateTime> data, DateTime? originalFileCreationTime)
        {
            try
            {
                var path = FilePath();
                for (var i = 0; i < 5; i++)
                {
                    var dataStr = DataToXmlString(data);
                    var tmpPath = Path.GetTempFileName();
                    File.WriteAllText(tmpPath, dataStr, Encoding.UTF8);

                    DateTime? currentFileCreationTime;
                    using (new FSLock(WriteLockId, TimeSpan.FromSeconds(5)))
                    {
                        currentFileCreationTime = FileCreationTime();
                        if (currentFileCreationTime == originalFileCreationTime)
                        {
                            if (originalFileCreationTime != null)
                                File.Delete(path);
                            File.Move(tmpPath, path);
                            break;
                        }
                    }

                    // On a mismatch the fresh file contents are reread and this call's entries
                    // laid over them so they win; after five attempts the method gives up
                    // silently.
                    File.Delete(tmpPath);
                    originalFileCreationTime = currentFileCreationTime;
                    var currentData = data;
                    data = Read();
                    foreach (var kv in currentData)
                        data[kv.Key] = kv.Value;
                }
            }
            catch
            {
            }
        }

        private DateTime? FileCreationTime()
        {
            var path = FilePath();
            var creationDate = File.GetLastWriteTime(path);
            return creationDate <= new DateTime(1900, 1, 1) ? (DateTime?) null : creationDate;
        }

        public void Add(string key, DateTime checkDate)
        {
            var originalFileCreationTime = FileCreationTime();
            var data = Read();
            data[key] = checkDate;

            MergeAndWrite(data, originalFileCreationTime);
        }

        private bool IsExpired(DateTime checkDate)
        {
            var now = DateTime.Now;
            // Valid means no more than one minute in the future and under seven days old; a date
            // eight days back or two minutes ahead counts as expired.
            var isOk = checkDate - now < TimeSpan.FromMinutes(1) && 
                       now - checkDate < ExpirationTime;

            return !isOk;
        }

        public bool ContainsKey(string key)
        {
            var data = Read();
            return data.ContainsKey(key) && !IsExpired(data[key]);
        }
    }
}
