/*
 * Holds one site's displayed readings as strings, its version code and two integer alarm
 * thresholds, marked Serializable for persistence.
 */
using System;

namespace FENDARIA
{
    /// <summary>
    /// 站点数据持久化类
    /// </summary>
    [Serializable]
    public class SiteData
    {
        public string SiteName { get; set; }
        public string RValue { get; set; }
        public string AlarmStatus { get; set; }
        public string IValue { get; set; }
        public string IUnit { get; set; }
        /// <summary>
        /// 站点版本：0 带电流，1 不带电流
        /// </summary>
        public int VersionCode { get; set; }
        public int RAlarmValue { get; set; }
        public int IAlarmValue { get; set; }
    }
}
