/*
 * Holds the modify password and two edit flags and derives permissions from them. HasPassword is
 * true for a non-empty password. Full editing needs isReadOnly to be false, while preset editing
 * is still allowed in read-only mode when isEnableEditPresetData is true.
 */
using neoXPartner;
using System;

namespace neoXPartner
{
    public class PasswordManager
    {
        /// <summary>
        /// 文書管理の読取専用、課伝（課伝の編集可能しかボタンを押せない）
        /// </summary>
        public bool isReadOnly = false;
        /// <summary>
        /// 課伝の作成以外ボタンを押せなくする
        /// </summary>
        public bool isEnableEditPresetData = true;
        /// <summary>
        /// パスワード
        /// </summary>
        public string partnerModifyPassword = "";

        /// <summary>
        /// パスワードがあるか
        /// </summary>
        /// <returns></returns>
        public bool HasPassword()
        {
            return !String.IsNullOrEmpty(partnerModifyPassword);
        }
        public bool IsEnableEditAll()
        {
            return !isReadOnly;
        }
        public bool IsEnableEditPreset()
        {
            return !isReadOnly || isEnableEditPresetData;
        }
    }
}
