using System.Collections.Generic;

namespace Translation
{
    /// <summary>
    /// 筛选规则
    /// </summary>
    public class FilterRuleStrut
    {
        /// <summary>
        /// 条码长度
        /// </summary>
        public int BarcodeLen { get; set; }
        /// <summary>
        /// 当前长度的字符筛选
        /// </summary>
        public List<string> FilterChars = new List<string>();
    }
}
