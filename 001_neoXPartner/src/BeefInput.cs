/*
 * A WinForms user control that collects the fields of a meat label and keeps a BeefInputData
 * object in step with them. Init reads option.beef to choose which text boxes are enabled and what
 * the header label says, so it must run after Option is set. Each TextChanged handler narrows the
 * box text with DataCenter.GetET().ConvertToNarrow, validates it with CheckData or CheckDataEx,
 * and colours the box red or black. Only a value that passes is written into input, and then
 * BeefDataChanged is raised. The print button raises BeefDataChanged first and OnlinePrint after
 * it, so subscribers see current data before printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace neoXPartner
{
    public partial class BeefInput : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// オプション情報
        /// </summary>
        BeefOption option = new BeefOption();
        /// <summary>
        /// Replacing the option object does not re-layout the control; Init reads option.beef, so
        /// call Init after assigning a new Option.
        /// </summary>
        internal BeefOption Option
        {
            get { return option; }
            set { option = value; }
        }

        /// <summary>
        /// 食肉情報
        /// </summary>
        BeefInputData input = new BeefInputData();
        /// <summary>
        /// The TextChanged handlers write into whatever object this holds. Replacing it leaves the
        /// text boxes as they are, and later edits go into the new object. A box shown in red
        /// leaves that field's last accepted value in place.
        /// </summary>
        internal BeefInputData Input
        {
            get { return input; }
            set { input = value; }
        }

        /// <summary>
        /// 情報変更イベント
        /// </summary>
        public event EventHandler BeefDataChanged;

        /// <summary>
        /// 確認発行イベント
        /// </summary>
        public event EventHandler OnlinePrint;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BeefInput()
        {
            // InitializeComponent must run first, because ResetUI styles refreshButton and
            // onlinePrintButton, which are only created there.
            InitializeComponent();
            ResetUI(UIAPPSettingManager.Setting);
            // Double buffering with all painting in WM_PAINT, plus a redraw on every resize,
            // limits flicker when the control is resized.
            this.SetStyle(ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // The label is reset on each call, so calling Init more than once does not pile up
            // suffixes.
            label11.Text = "画面構成：";
            switch (option.beef.beefType)
            {
            case BeefType.SingleId:
                label11.Text = (label11.Text ?? "");
                // Any inputType without a case here leaves the label at its prefix only.
                switch (option.beef.inputType)
                {
                case BeefInputType.SingleBarcode:
                    label11.Text += "１つ画面で必要なデータを入力";
                    break;
                case BeefInputType.PriBarAndMinBar:
                    label11.Text += "基本->補助バーコードの順で入力";
                    break;
                case BeefInputType.MinBarAndPriBar:
                    label11.Text += "補助->基本バーコードの順で入力";
                    break;
                }
                break;
            case BeefType.MultiId:
                label11.Text += "個体識別番号を入力";
                break;
            case BeefType.MultiMaker:
                label11.Text += "生産履歴確認番号を入力";
                break;
            }

            // list gathers the boxes to enable. controllist starts with every TextBox child and,
            // after removals, holds the ones to disable.
            List<Control> list = new List<Control>();
            List<Control> controllist = new List<Control>();

            foreach (Control c in Controls)
            {
                TextBox tb = c as TextBox;
                if (tb == null) continue;
                controllist.Add(tb);
            }

            if (option.beef.beefType == BeefType.SingleId)
            {
                // The four option lists are merged, so their order does not matter. A number that
                // appears twice only adds its box to list again, which re-enables it.
                List<Int16> ailist = new List<Int16>();

                ailist.AddRange(option.beef.ai1);
                ailist.AddRange(option.beef.ai2);
                ailist.AddRange(option.beef.aiex1);
                ailist.AddRange(option.beef.aiex2);

                for (int i = 0; i < ailist.Count; i++)
                {
                    // Any number without a case here enables nothing. For example, 3202 or 3201
                    // leaves ai3102TextBox disabled unless 3102 also appears.
                    switch (ailist[i])
                    {
                    case 1:
                        controllist.Remove(ai01TextBox);
                        list.Add(ai01TextBox);
                        break;
                    case 10:
                        controllist.Remove(ai10TextBox);
                        list.Add(ai10TextBox);
                        break;
                    case 11:
                        controllist.Remove(ai11TextBox);
                        list.Add(ai11TextBox);
                        break;
                    case 21:
                        controllist.Remove(ai21TextBox);
                        list.Add(ai21TextBox);
                        break;
                    case 3102:
                        controllist.Remove(ai3102TextBox);
                        list.Add(ai3102TextBox);
                        break;
                    case 251:
                        controllist.Remove(ai251TextBox);
                        list.Add(ai251TextBox);
                        break;
                    case 7002:
                        controllist.Remove(ai7002TextBox);
                        list.Add(ai7002TextBox);
                        break;
                    case 240:
                        controllist.Remove(ai240TextBox);
                        list.Add(ai240TextBox);
                        break;
                    }
                }
            }

            // A lines value of 0 or less enables no id box, and any value above 3 enables all
            // three. The same holds for the log boxes below.
            if (option.beef.beefType == BeefType.MultiId)
            {
                if (option.beef.lines >= 1)
                {
                    controllist.Remove(id1TextBox);
                    list.Add(id1TextBox);
                }
                if (option.beef.lines >= 2)
                {
                    controllist.Remove(id2TextBox);
                    list.Add(id2TextBox);
                }
                if (option.beef.lines >= 3)
                {
                    controllist.Remove(id3TextBox);
                    list.Add(id3TextBox);
                }
            }

            if (option.beef.beefType == BeefType.MultiMaker)
            {
                if (option.beef.lines >= 1)
                {
                    controllist.Remove(log1TextBox);
                    list.Add(log1TextBox);
                }
                if (option.beef.lines >= 2)
                {
                    controllist.Remove(log2TextBox);
                    list.Add(log2TextBox);
                }
                if (option.beef.lines >= 3)
                {
                    controllist.Remove(log3TextBox);
                    list.Add(log3TextBox);
                }
            }

            // Each box is taken out of controllist when it is added to list, so no box is both
            // enabled and disabled.
            foreach (Control c in list)
            {
                c.Enabled = true;
            }

            // Every entry is already a TextBox, because only TextBoxes were collected above.
            foreach (Control c in controllist)
            {
                TextBox tb = c as TextBox;
                if (tb == null) continue;
                tb.Enabled = false;
            }

            // MaxLength and text are adjusted for the three log boxes in every mode, not only
            // MultiMaker. Assigning Text fires their TextChanged handlers, which re-validate the
            // result against cBits.
            EncodeTransfer et = DataCenter.GetET();

            label10.Text = string.Format("生産履歴確認番号（最大{0}桁）", option.beef.cBits);
            log1TextBox.MaxLength = option.beef.cBits;
            log1TextBox.Text = et.SubString(log1TextBox.Text, option.beef.cBits);
            log2TextBox.MaxLength = option.beef.cBits;
            log2TextBox.Text = et.SubString(log2TextBox.Text, option.beef.cBits);
            log3TextBox.MaxLength = option.beef.cBits;
            log3TextBox.Text = et.SubString(log3TextBox.Text, option.beef.cBits);

            // Defaults are filled only when all three log boxes are empty, so text the user has
            // typed survives a later Init.
            if (option.beef.beefType == BeefType.MultiMaker)
            {
                if ((log1TextBox.Text == "")
                    && (log2TextBox.Text == "")
                    && (log3TextBox.Text == ""))
                {
                    SetCTypeDefaultData(option.beef.lines);
                }
            }
        }

        /// <summary>
        /// データ変更イベント
        /// </summary>
        private void DataChanged()
        {
            // With no subscribers the event field is null, and the check keeps the call from
            // throwing.
            if (BeefDataChanged != null)
            {
                BeefDataChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// データ正当性確認
        /// </summary>
        /// <param name="maxLen">長さ</param>
        /// <param name="full">True＝完全、False=オプション</param>
        /// <param name="data">データ</param>
        private bool CheckData(int maxLen, Boolean full, string data)
        {
            // An empty string passes even when full is true. A cleared field therefore turns black
            // and stores "" in input.
            if (data == "") return true;

            // Any non-digit character anywhere fails the check; for example, "12a4" is rejected.
            if (System.Text.RegularExpressions.Regex.IsMatch(data, "[^\\d]+"))
            {
                return false;
            }
            // When full is true, the length must equal maxLen exactly. With maxLen 14,
            // "1234567890123" (13 digits) fails. When full is false, any length up to maxLen
            // passes.
            if (full)
            {
                if (data.Length < maxLen) return false;
            }
            if (data.Length > maxLen) return false;
            return true;
        }

        /// <summary>
        /// データ正当性確認
        /// </summary>
        /// <param name="maxLen">長さ</param>
        /// <param name="full">True＝完全、False=オプション</param>
        /// <param name="data">データ</param>
        private bool CheckDataEx(int maxLen, Boolean full, string data)
        {
            if (data == "") return true;

            // The character class accepts code points 0x01 through 0x7F. Any character outside it,
            // such as NUL or a full-width character that narrowing left unchanged, fails the
            // check. Neither bound is a regex metacharacter inside a class, so the pattern needs
            // no escaping.
            Char low = (Char)0x01;
            Char high = (Char)0x7F;
            string pattern = string.Format("[^{0}-{1}]+", low, high);

            if (System.Text.RegularExpressions.Regex.IsMatch(data, pattern))
            {
                return false;
            }
            if (full)
            {
                if (data.Length < maxLen) return false;
            }
            if (data.Length > maxLen) return false;
            return true;
        }

        /// <summary>
        /// 個体識別番号類型デフォールト値リストア
        /// </summary>
        public void SetBTypeDefaultData(int lines)
        {
            // All three boxes are cleared first, so a smaller lines value leaves the unused boxes
            // empty. Each assignment fires its TextChanged handler, which updates input.
            id1TextBox.Text = "";
            id2TextBox.Text = "";
            id3TextBox.Text = "";

            if (lines > 0)
            {
                id1TextBox.Text = "1234567890";
            }
            if (lines > 1)
            {
                id2TextBox.Text = "1234567890";
            }
            if (lines > 2)
            {
                id3TextBox.Text = "1234567890";
            }
        }
        /// <summary>
        /// 生産履歴確認番号類型デフォールト値リストア
        /// </summary>
        public void SetCTypeDefaultData(int lines)
        {
            // Clearing first means boxes beyond lines end up empty, and each assignment updates
            // input through the TextChanged handlers.
            log1TextBox.Text = "";
            log2TextBox.Text = "";
            log3TextBox.Text = "";

            string str = "";

            // Builds the sample by repeating the digits 1 through 0. For example, cBits 12 gives
            // "123456789012". A cBits of 0 or less gives "", which leaves every box empty.
            for (int i = 1; i <= option.beef.cBits; i++)
            {
                str += (i % 10).ToString();
            }

            if (lines > 0)
            {
                log1TextBox.Text = str;
            }
            if (lines > 1)
            {
                log2TextBox.Text = str;
            }
            if (lines > 2)
            {
                log3TextBox.Text = str;
            }
        }

        /// <summary>
        /// 商品コード値変更イベント処理関数
        /// </summary>
        private void ai01TextBox_TextChanged(object sender, EventArgs e)
        {
            // Every handler follows this pattern: narrow the text, validate it, then either store
            // it and notify, or mark the box red. It also runs when code assigns Text, for example
            // in Init or the default-setting methods.
            string data = DataCenter.GetET().ConvertToNarrow(ai01TextBox.Text);
            // The product code must be exactly 14 digits or empty.
            if (CheckData(14, true, data))
            {
                ai01TextBox.ForeColor = Color.Black;
                input.Ai01Text = data;
                DataChanged();
            }
            else
            {
                ai01TextBox.ForeColor = Color.Red;
            }
        }
        /// <summary>
        /// 重量値変更イベント処理関数
        /// </summary>
        private void ai3102TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai3102TextBox.Text);
            // The weight must be exactly 6 digits or empty.
            if (CheckData(6, true, data))
            {
                ai3102TextBox.ForeColor = Color.Black;
                input.Ai3102Text = data;
                DataChanged();
            }
            else
            {
                ai3102TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 製造年月日値変更イベント処理関数
        /// </summary>
        private void ai11TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai11TextBox.Text);
            // The date field must be exactly 6 digits or empty. The digits are not checked as a
            // calendar date.
            if (CheckData(6, true, data))
            {
                ai11TextBox.ForeColor = Color.Black;
                input.Ai11Text = data;
                DataChanged();
            }
            else
            {
                ai11TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// カートンＩＤ値変更イベント処理関数
        /// </summary>
        private void ai21TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai21TextBox.Text);
            // The full flag is false, so any 0 to 12 digits pass.
            if (CheckData(12, false, data))
            {
                ai21TextBox.ForeColor = Color.Black;
                input.Ai21Text = data;
                DataChanged();
            }
            else
            {
                ai21TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// ロット番号値変更イベント処理関数
        /// </summary>
        private void ai10TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai10TextBox.Text);
            // Up to 20 digits are accepted, and letters are rejected.
            if (CheckData(20, false, data))
            {
                ai10TextBox.ForeColor = Color.Black;
                input.Ai10Text = data;
                DataChanged();
            }
            else
            {
                ai10TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 枝肉番号値変更イベント処理関数
        /// </summary>
        private void ai7002TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai7002TextBox.Text);
            // Up to 30 digits are accepted.
            if (CheckData(30, false, data))
            {
                ai7002TextBox.ForeColor = Color.Black;
                input.Ai7002Text = data;
                DataChanged();
            }
            else
            {
                ai7002TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 個体識別番号１値変更イベント処理関数
        /// </summary>
        private void ai251TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai251TextBox.Text);
            // Exactly 10 digits are required, the same rule as the three id boxes.
            if (CheckData(10, true, data))
            {
                ai251TextBox.ForeColor = Color.Black;
                input.Ai251Text = data;
                DataChanged();
            }
            else
            {
                ai251TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// カット規格番号値変更イベント処理関数
        /// </summary>
        private void ai240TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(ai240TextBox.Text);
            // Up to 30 digits are accepted, and letters are rejected.
            if (CheckData(30, false, data))
            {
                ai240TextBox.ForeColor = Color.Black;
                input.Ai240Text = data;
                DataChanged();
            }
            else
            {
                ai240TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 個体識別番号　種類B値１変更イベント処理関数
        /// </summary>
        private void id1TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(id1TextBox.Text);
            // The id boxes share one rule: exactly 10 digits or empty.
            if (CheckData(10, true, data))
            {
                id1TextBox.ForeColor = Color.Black;
                input.Id1Text = data;
                DataChanged();
            }
            else
            {
                id1TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 個体識別番号　種類B値２変更イベント処理関数
        /// </summary>
        private void id2TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(id2TextBox.Text);
            if (CheckData(10, true, data))
            {
                id2TextBox.ForeColor = Color.Black;
                input.Id2Text = data;
                DataChanged();
            }
            else
            {
                id2TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 個体識別番号　種類B値３変更イベント処理関数
        /// </summary>
        private void id3TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(id3TextBox.Text);
            if (CheckData(10, true, data))
            {
                id3TextBox.ForeColor = Color.Black;
                input.Id3Text = data;
                DataChanged();
            }
            else
            {
                id3TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 生産履歴確認番号　種類C値１変更イベント処理関数
        /// </summary>
        private void log1TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(log1TextBox.Text);
            // The log boxes use CheckDataEx with cBits read on every change, so the limit follows
            // whatever Init last applied. Any 7-bit character is allowed, not only digits.
            if (CheckDataEx(option.beef.cBits, false, data))
            {
                log1TextBox.ForeColor = Color.Black;
                input.Log1Text = data;
                DataChanged();
            }
            else
            {
                log1TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 生産履歴確認番号　種類C値２変更イベント処理関数
        /// </summary>
        private void log2TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(log2TextBox.Text);
            if (CheckDataEx(option.beef.cBits, false, data))
            {
                log2TextBox.ForeColor = Color.Black;
                input.Log2Text = data;
                DataChanged();
            }
            else
            {
                log2TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 生産履歴確認番号　種類C値３変更イベント処理関数
        /// </summary>
        private void log3TextBox_TextChanged(object sender, EventArgs e)
        {
            string data = DataCenter.GetET().ConvertToNarrow(log3TextBox.Text);
            if (CheckDataEx(option.beef.cBits, false, data))
            {
                log3TextBox.ForeColor = Color.Black;
                input.Log3Text = data;
                DataChanged();
            }
            else
            {
                log3TextBox.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// 画面をアップデートボタンクリックイベント処理関数
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            // The button is hidden by the designer, so this runs only if code makes it visible.
            DataChanged();
        }

        /// <summary>
        /// 個体識別番号　種類B値１進入イベント処理関数
        /// </summary>
        private void id1TextBox_Enter(object sender, EventArgs e)
        {
            // This Enter handler is shared by all six id and log boxes, so focusing any of them
            // raises BeefDataChanged even without an edit.
            DataChanged();
        }

        /// <summary>
        /// isFreeSize and isFreeBarcode matter only in the click handler below. Nothing in this
        /// control sets them.
        /// </summary>
        private bool isFreeSize = false;

        public bool IsFreeSize
        {
            get { return isFreeSize; }
            set { isFreeSize = value; }
        }

        private bool isFreeBarcode = false;

        public bool IsFreeBarcode
        {
            get { return isFreeBarcode; }
            set { isFreeBarcode = value; }
        }

        /// <summary>
        /// This click handler is shared by the id and log boxes. It raises BeefDataChanged only
        /// when the clicked box is enabled and at least one of the two flags is true.
        /// </summary>
        private void id1TextBox_Click(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                if (tb.Enabled)
                {
                    if (isFreeSize || isFreeBarcode)
                    {
                        DataChanged();
                    }
                }
            }
        }

        private void BeefInput_Load(object sender, EventArgs e)
        {

        }

        private void onlinePrintButton_Click(object sender, EventArgs e)
        {
            // Notifies first, so subscribers refresh from input before the print request is
            // raised.
            DataChanged();
            if (OnlinePrint != null)
            {
                OnlinePrint.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// 画面を更新
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // Can be called again after the application settings change to re-apply colours,
            // button appearance and font.
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(refreshButton);
            setting.SetButtonAppearance(onlinePrintButton);
            setting.SetFont(this);
        }

    }

}
