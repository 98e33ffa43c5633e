using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The partition manager's confirmations and notices, one for each condition, in the interface
    /// language.
    /// </summary>
    public static class ConfirmInfo
    {
        private static readonly Lazy<List<TranslatedMsgInfo>> baseInfo = new Lazy<List<TranslatedMsgInfo>>(() => Enum.GetValues<GlobalTranslatedMsg>()
            .Select(e => new TranslatedMsgInfo { Conditions = e, Describe = TsLocalization.FindStringByLocal(e.ToString()) })
            .ToList());

        public static IEnumerable<TranslatedMsgInfo> BaseInfo => baseInfo.Value;
    }
}
