using System;

namespace FENDARIA
{
    /// <summary>
    /// 站点数据持久化类
    /// </summary>
    [Serializable]
    public class SiteData
    {
        /// <summary>
        /// All values are held as strings; callers parse and format them.
        /// </summary>
        public string SiteName { get; set; }
        public string RValue { get; set; }
        public string AlarmStatus { get; set; }
    }
}
