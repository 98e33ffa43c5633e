using System.Collections.Generic;
using System.Text;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A message box whose text is put together before it is shown: with Cancel for a question,
    /// without for a tip.
    /// </summary>
    public class RecoveryMessageBoxService
    {
        private readonly bool _hasCancel;

        public RecoveryMessageBoxService(bool hasCancel)
        {
            _hasCancel = hasCancel;
        }

        public string Content { get; set; }

        public void SetContent(string content)
        {
            Content = content;
        }

        /// <summary>
        /// Adds a line for each partition: the disk, where it starts and whether it starts a system.
        /// </summary>
        public void AddPartitonTipInfomation(List<DeletePartition> partitions, DiskInfo disk)
        {
            StringBuilder text = new StringBuilder(Content);
            foreach (DeletePartition partition in partitions)
            {
                text.AppendLine().Append($"{DynamicSet.FindText("Target")}{disk?.Name} {partition.Start_offset}{(partition.IfSystemPartition ? " " + DynamicSet.FindText("system_tip") : string.Empty)}");
            }
            Content = text.ToString();
        }

        /// <summary>
        /// True when the user confirms; a tip is always confirmed.
        /// </summary>
        public bool? ShowDialog()
        {
            ILanguageManager language = IoC.Get<ILanguageManager>();
            return DialogHelper.ShowDialog(Content, language.GetString("Common_38"), _hasCancel ? language.GetString("Common_39") : null, _hasCancel ? MessageIcon.Warn : MessageIcon.Ok);
        }
    }
}
