/*
 * Holds JSON templates for printer setting options, with one verbatim-string template and one id
 * constant per option. Each template records the option's type name, ids, menu title, default
 * value and limits. The decimal and number templates also carry a display length and unit. Code
 * that needs an option can parse the template text, or match on the separate id constants. Every
 * id_ constant repeats the "id" value inside the template of the same name, so a changed id has to
 * be changed in both places.
 */
namespace neoXPartner
{
    /// <summary>
    /// Has only constants, so its members are read through the type name without creating an
    /// instance. The tax templates use ownerGroupId 100 or 101, and the barcode price templates all
    /// use 102. The tax templates also carry a different version string from the rest, so edit a
    /// version on its own and not across the whole class.
    /// </summary>
    public class PrinterSettingJson
    {
        //消費税
        public const string tax = @"{
                                        ""type"": ""jp.co.dalvenexind.neoXprinter.system.DecimalOption"",
                                        ""groupId"": 0,
                                        ""title"": ""消費税率"",
                                        ""menuName"": ""消費税率"",
                                        ""ownerGroupId"": 100,
                                        ""id"": ""O029"",
                                        ""version"": ""neo10-std-0.3"",
                                        ""systemId"": 0,
                                        ""departmentNo"": 0,
                                        ""caption"": """",
                                        ""isHidden"": false,
                                        ""reserved"": """",
                                        ""value"": 8.0,
                                        ""length"": 4,
                                        ""min"": 0,
                                        ""max"": 40.0,
                                        ""startUnit"": """",
                                        ""endUnit"": ""%"",
                                        ""isMinus"": false,
                                        ""viewRange"": false,
                                        ""digitLength"": 1
                                      }";
        //軽減税率
        public const string tax1 = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.DecimalOption"",
    ""groupId"": 0,
    ""title"": ""軽減税率"",
    ""menuName"": ""軽減税率"",
    ""ownerGroupId"": 101,
    ""id"": ""O161"",
    ""version"": ""neo10-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": 8.0,
    ""length"": 4,
    ""min"": 0,
    ""max"": 40.0,
    ""startUnit"": """",
    ""endUnit"": ""%"",
    ""isMinus"": false,
    ""viewRange"": false,
    ""digitLength"": 1
  }";

        //標準税率
        public const string tax2 = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.DecimalOption"",
    ""groupId"": 0,
    ""title"": ""標準税率"",
    ""menuName"": ""標準税率"",
    ""ownerGroupId"": 101,
    ""id"": ""O162"",
    ""version"": ""neo10-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": 10.0,
    ""length"": 4,
    ""min"": 0,
    ""max"": 40.0,
    ""startUnit"": """",
    ""endUnit"": ""%"",
    ""isMinus"": false,
    ""viewRange"": false,
    ""digitLength"": 1
  }";
        //和暦年号
        public const string jpnYearName = @"{
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.StringOption"",
    ""groupId"": 0,
    ""title"": ""和暦年号"",
    ""menuName"": ""和暦年号"",
    ""ownerGroupId"": 100,
    ""id"": ""O028"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": ""令和"",
    ""isPassword"": false,
    ""length"": 6,
    ""keyType"": 3
  }";

        /// <summary>
        /// Number option for the first year of the era named in jpnYearName. Its default is 2019,
        /// kept within min 2000 and max 2999, and length 4 fits the four digits of any year in that
        /// range. Unlike the decimal tax options it has no digitLength, because the value is a
        /// whole number.
        /// </summary>
        public const string jpnYearFirst = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberOption"",
    ""groupId"": 0,
    ""title"": ""和暦元年"",
    ""menuName"": ""和暦元年"",
    ""ownerGroupId"": 100,
    ""id"": ""O027"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": """",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": 2019,
    ""length"": 4,
    ""min"": 2000,
    ""max"": 2999,
    ""isPassword"": false,
    ""startUnit"": """",
    ""endUnit"": """",
    ""isMinus"": false,
    ""viewRange"": false
  }";

        //13-NonPLU-4
        public const string nonplu_jan13_4 = @"{
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格4桁"",
    ""menuName"": ""NONPLU13 価格4桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O031"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";

        //13-NonPLU-5
        public const string nonplu_jan13_5 = @"{
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格5桁"",
    ""menuName"": ""NONPLU13 価格5桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O032"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";
        //13-NonPLU-6
        public const string nonplu_jan13_6 = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格6桁"",
    ""menuName"": ""NONPLU13 価格6桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O033"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";
        //13-NonPLU-4-PC
        public const string nonplu_jan13_pc_4 = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU13 価格4桁PC"",
    ""menuName"": ""NONPLU13 価格4桁PC"",
    ""ownerGroupId"": 102,
    ""id"": ""O054"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";

        //13-plu-変動商品の12ID_No
        public const string nonplu_jan_plu = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""PLU13"",
    ""menuName"": ""PLU13"",
    ""ownerGroupId"": 102,
    ""id"": ""Q001"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";

        //８桁-NonPLU-4
        public const string nonplu_jan8 = @" {
    ""type"": ""jp.co.dalvenexind.neoXprinter.system.NumberDotOption"",
    ""groupId"": 0,
    ""title"": ""NONPLU8 価格4桁"",
    ""menuName"": ""NONPLU8 価格4桁"",
    ""ownerGroupId"": 102,
    ""id"": ""O034"",
    ""version"": ""neoX-std-0.3"",
    ""systemId"": 0,
    ""departmentNo"": 0,
    ""caption"": "".区切りで入力してください。"",
    ""isHidden"": false,
    ""reserved"": """",
    ""value"": """"
  }";

        //消費税
        public const string id_tax = "O029";
        /// <summary>
        /// Id of the tax1 template, whose decimal default is 8.0 with a range of 0 to 40.0. It sits
        /// under ownerGroupId 101, while the single rate behind id_tax sits under 100.
        /// </summary>
        public const string id_tax1 = "O161";
        /// <summary>
        /// Id of the tax2 template, with the same limits as tax1 but a default of 10.0. With tax1
        /// it makes a pair of rates under ownerGroupId 101.
        /// </summary>
        public const string id_tax2 = "O162";
        //和暦年号
        public const string id_jpnYearName = "O028";
        //和暦元年
        public const string id_jpnYearFirst = "O027";
        //13-NonPLU-4
        public const string id_nonplu_jan13_4 = "O031";
        //13-NonPLU-5
        public const string id_nonplu_jan13_5 = "O032";
        //13-NonPLU-6
        public const string id_nonplu_jan13_6 = "O033";
        //13-NonPLU-4-PC
        public const string id_nonplu_jan13_pc_4 = "O054";
        //13-plu-変動商品の12ID_No
        public const string id_nonplu_jan_plu = "Q001";
        //８桁-NonPLU-4
        public const string id_nonplu_jan8 = "O034";
    }
}
