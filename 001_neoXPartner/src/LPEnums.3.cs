using System;

namespace neoXPartner
{
    public enum DiscountDigit { None, Hundred, Ten }
    public enum ItemImageType { Mark, Image, TeltavikImage, TeltavikMark, TeltavikPop }
    public enum SystemSettingItems { JpnYear, Gengo, TaxRate, TaxRate1, TaxRate2 }
    public enum NeoLabelCountChangeType { NoUse }
    public enum TableSettingState { InputWithDefaultDataSetting }
    public enum KeepFieldIOType { ItemKey }
    public enum SFGAO { }
    public enum NeoStorageType { NeoStorageList }
    public enum childLayoutTypeEnum { MultiChildLayout_Horizontal }
    public enum VoiceInput { DontExecute }
}
