/*
 * Parses a binary rule file into a list of per-length character filters and tests barcodes against
 * them. FilterRule_Init must run first: it reads the whole file, and Fill_FilterRuleObj walks it
 * block by block, turning each 128-byte flag zone into a string of allowed characters for one
 * barcode position. CheckBarcodeByFilter then takes such a list and accepts a barcode when some
 * filter of the same length allows every character at its position. The single instance from
 * Instance() holds the parsed list, so a later FilterRule_Init call replaces the filters for every
 * caller.
 */
using System;
using System.Collections.Generic;

namespace Translation
{
    /// <summary>
    /// 筛选处理类
    /// </summary>
    public class FilterCheck
    {
        /// <summary>
        /// 头部长度
        /// </summary>
        private const int HEADER_LEN = 4;
        /// <summary>
        /// 一共多少个筛选
        /// </summary>
        private const int FILTER_AMOUNT_LEN = 4;
        /// <summary>
        /// 一共多少条码长度
        /// </summary>
        private const int BARCODE_LEN = 4;
        /// <summary>
        /// 一个条码长度筛选有多少组长度 128 长度
        /// </summary>
        private const int GROUP_ZONE_LEN = 128;

        /// <summary>
        /// 每个筛选总长度
        /// </summary>
        private const int GROUP_ZONE_ALL_LEN = 8324;
        /// <summary>
        /// 每组（条码=长度条件）的头部长度
        /// </summary>
        private const int HEADER_EVERY_GROUP_LEN = 160;
        /// <summary>
        /// 数字的长度
        /// </summary>
        private const int NUMBER_LEN = 10;
        /// <summary>
        /// 26个大小写字母
        /// </summary>
        private const int CHAR_LEN = 26;
        /// <summary>
        /// 符号长度
        /// </summary>
        private const int SYMBOL_LEN = 28;

        /// <summary>
        /// 有效
        /// </summary>
        private const byte VALIDATE = 1;

        /// <summary>
        /// 空格字符的阿斯卡码
        /// </summary>
        private const int TO_CHAR_INDEX = 32;

        /// <summary>
        /// 单例
        /// </summary>
        private static FilterCheck singleton;
        /// <summary>
        /// 总筛选数量
        /// </summary>
        private int Filter_AllAmount = 0;

        /// <summary>
        /// 赛选规则查询数组对象
        /// </summary>
        public List<FilterRuleStrut> FilterRule_ListObj { get; set; }
        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        public static FilterCheck Instance()
        {
            // Created on the first call; every later call returns the same object, so parsed rules
            // are shared.
            if (singleton == null)
            {
                singleton = new FilterCheck();
            }
            return singleton;
        }

        /// <summary>
        /// 解析当前规则文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private byte[] LoadFilterByRuleName(string path)
        {
            // FileMode.Open throws if the file does not exist; the whole file goes into one
            // buffer, its length cast to int.
            System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open);
            long length = stream.Length;
            byte[] result = new byte[(int)length];
            stream.Read(result, 0, (int)length);
            stream.Close();
            return result;
        }

        /// <summary>
        /// 初始化筛选规则
        /// </summary>
        /// <param name="rule_path"></param>
        /// <returns></returns>
        public bool FilterRule_Init(string rule_path)
        {
            // A fresh list on each call, so rules from an earlier file are dropped before the new
            // file is parsed.
            FilterRule_ListObj = new List<FilterRuleStrut>();
            byte[] rule_data = LoadFilterByRuleName(rule_path);
            Fill_FilterRuleObj(rule_data);
            // True only if at least one filter block was parsed; a file shorter than 8 bytes gives
            // false.
            return FilterRule_ListObj.Count > 0;
        }

        /// <summary>
        /// 获取筛选总数
        /// </summary>
        /// <param name="ruleData"></param>
        /// <returns></returns>
        private int GetFilterAmount(byte[] ruleData)
        {
            // Fewer than 8 bytes means there is no count field; -1 makes the parse loop in
            // Fill_FilterRuleObj run zero times.
            if (ruleData.Length < HEADER_LEN + FILTER_AMOUNT_LEN)
            {
                return -1;
            }
            else
            {
                byte[] temp = new byte[FILTER_AMOUNT_LEN];
                // The filter count sits right after the 4-byte header, at offset 4.
                Array.Copy(ruleData, HEADER_LEN, temp, 0, FILTER_AMOUNT_LEN);
                return BytesToInt(temp);
            }
        }

        /// <summary>
        /// 获取条码长度
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="ruleData"></param>
        /// <returns></returns>
        private int GetBarcodeLen(int startPos, byte[] ruleData)
        {
            // Rejects any start where a full 4-byte read would run past the end; the -1 stops the
            // parse loop.
            if (startPos < 0 || startPos > ruleData.Length - BARCODE_LEN)
            {
                return -1;
            }
            else
            {
                byte[] temp = new byte[BARCODE_LEN];
                Array.Copy(ruleData, startPos, temp, 0, BARCODE_LEN);
                return BytesToInt(temp);
            }
        }

        /// <summary>
        /// 填冲筛选规则对象，方便查询
        /// </summary>
        /// <param name="rule_data"></param>
        /// <returns></returns>
        private void Fill_FilterRuleObj(byte[] rule_data)
        {
            int filter_all_amount = 0;
            // Offset of the current filter's 4-byte barcode length field; the first one follows
            // the header and count, at offset 8.
            int barcode_len_zone = HEADER_LEN + FILTER_AMOUNT_LEN;
            int start_pos = 0;
            int zero = 0;
            if (rule_data != null)
            {
                filter_all_amount = GetFilterAmount(rule_data);
                for (int i = 0; i < filter_all_amount; i++)
                {
                    int barcode_len = GetBarcodeLen(barcode_len_zone, rule_data);
                    int group_start = barcode_len_zone + BARCODE_LEN + HEADER_EVERY_GROUP_LEN;
                    // Passing needs group_start + barcode_len * 128 <= Length - 1, so the flag
                    // zones and the one extra byte read by the inclusive loop below are all in
                    // range. A failing block stops parsing; filters already added stay in the
                    // list.
                    if (barcode_len < 0 || group_start >= rule_data.Length ||
                        barcode_len > (rule_data.Length - 1 - group_start) / GROUP_ZONE_LEN)
                    {
                        break;
                    }
                    FilterRuleStrut filter_obj = new FilterRuleStrut();
                    filter_obj.BarcodeLen = barcode_len;
                    barcode_len_zone = barcode_len_zone + BARCODE_LEN;

                    // One 128-byte zone per barcode position; barcode_len 3 gives 384 flag bytes.
                    int group_amount = barcode_len * GROUP_ZONE_LEN;
                    byte[] temp_arr = new byte[group_amount];
                    // Same value as group_start: the 160-byte group header after the length field
                    // is skipped.
                    start_pos = barcode_len_zone + HEADER_EVERY_GROUP_LEN;

                    Array.Copy(rule_data, start_pos, temp_arr, 0, group_amount);

                    int index = 0;
                    string arrays = string.Empty;
                    // The bound is inclusive. At index == group_amount the final zone is flushed,
                    // and the length check above makes sure that extra byte exists. With
                    // barcode_len 2, strings are added at index 128 and index 256.
                    for (int j = start_pos; j <= start_pos + group_amount; j++)
                    {
                        index = j - start_pos;
                        // Offset within the current zone; it picks the character, and 0 marks a
                        // zone boundary.
                        zero = index % GROUP_ZONE_LEN;
                        // Index 0 is skipped so no empty string comes before the first zone; each
                        // later boundary closes the previous zone, giving exactly barcode_len
                        // strings.
                        if (zero == 0 && index >= GROUP_ZONE_LEN)
                        {
                            filter_obj.FilterChars.Add(arrays);
                            arrays = string.Empty;
                        }
                        if (rule_data[j] == VALIDATE)
                        {
                            // Flag offset k maps to character code k + 32, so offset 0 is a space
                            // and offset 33 is 'A'; codes run from 32 to 159.
                            arrays += ((char)(zero + TO_CHAR_INDEX)).ToString();
                        }
                    }
                    FilterRule_ListObj.Add(filter_obj);
                    // Net effect: the next filter's length field lies 8324 bytes after this one's,
                    // whatever barcode_len is; the second filter's length is read at offset 8332.
                    barcode_len_zone = barcode_len_zone - BARCODE_LEN;
                    barcode_len_zone = barcode_len_zone + GROUP_ZONE_ALL_LEN;
                }
            }
        }

        /// <summary>
        /// 筛选条码
        /// </summary>
        /// <param name="FilterListobj"></param>
        /// <param name="strBarcode"></param>
        /// <returns></returns>
        public bool CheckBarcodeByFilter(List<FilterRuleStrut> FilterListobj,string strBarcode)
        {
            bool check_result = false;
            // Filters are tried in order; the first one of matching length that accepts every
            // character returns true at once, otherwise the next is tried.
            foreach (var Filter_Item in FilterListobj)
            {
                // Only filters whose length equals the barcode's are used; FilterChars holds one
                // string per position, so indexing by i stays in range.
                if (Filter_Item.BarcodeLen == strBarcode.Length)
                {
                    for (int i = 0; i < strBarcode.Length; i++)
                    {
                        string bit_code_char = strBarcode.Substring(i, 1);
                        if (Filter_Item.FilterChars[i].Contains(bit_code_char))
                        {
                            // Reaching the last position means every earlier position matched. An
                            // empty barcode never gets here, so it yields false.
                            if (i == strBarcode.Length-1)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // One disallowed character rejects this filter only; the outer loop
                            // goes on to the next one.
                            check_result = false;
                            break;
                        }
                    }
                }
            }
            return check_result;
        }
        /// <summary>
        /// BYte数组转Int
        /// <para name="R_buff">读缓存</para>
        /// </summary>
        private int BytesToInt(byte[] R_buff)
        {
            // Reads 4 bytes in the machine's byte order, which is little-endian on common
            // platforms.
            return BitConverter.ToInt32(R_buff, 0);
        }
    }
}
