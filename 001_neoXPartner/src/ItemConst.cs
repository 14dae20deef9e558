/*
 * Defines one public integer constant, drawActivedConst, for item display.
 */
namespace neoXPartner
{
    using System;

    /// <summary>
    /// アイテム表示用の定数
    /// </summary>
    public class ItemConst
    {
        public const Int32 drawActivedConst = 6;
    }
}
