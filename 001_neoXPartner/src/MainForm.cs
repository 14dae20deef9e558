using System;

namespace neoXPartner
{
    /// <summary>
    /// メイン画面の動作種別。bJavaModKind は Java 版パートナーとの互換動作（このプログラムは C# 版なので false）
    /// </summary>
    public static class MainForm
    {
        public static bool bJavaModKind = false;
    }
}
