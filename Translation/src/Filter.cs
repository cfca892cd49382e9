namespace Translation
{
    /// <summary>
    /// 黑筛选
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// 当前结果集的类型
        /// </summary>
        public enum ExpressType
        {
            /// <summary>
            /// 不输出
            /// </summary>
            No_OuntPut = 0,
            /// <summary>
            /// 店小密
            /// </summary>
            DianXiaoMi = 1,
            /// <summary>
            /// 本地
            /// </summary>
            Local = 2
        }

        /// <summary>
        /// 当前位置结果集类型
        /// </summary>
        public static ExpressType CurrentExpressType { get; set; }
        /// <summary>
        /// 构造函数
        /// <para name="type" > 结果集类型</para>
        /// </summary>
        public Filter(ExpressType type)
        {
            // The type is static, so every Filter instance shares the last value set here.
            CurrentExpressType = type;
            // The rule file name is the shared base name plus "0.rule"; the base name is left as it
            // is, so every Filter instance opens the same file.
            string rule_file = Common.FileHelper.Instance().FILTER_FILE_NAME + "0.rule";
            // Rules are loaded once, while the filter is being constructed.
            FilterCheck.Instance().FilterRule_Init(rule_file);
        }
    }
}
