/*
 * Bundles the discount-seal wizard settings: one option object per step, label options and a flag,
 * with each object starting as a fresh default. Equals compares each part in turn, using EqualsEx
 * for the two Step5Option parts. Copy builds a new instance from each part's own Copy. HasDiscFlag
 * and GetDiscFlag read only the step5 children, looking for a DiscountMethod entry that gives the
 * flag values for percent, amount and new-price discounts.
 */
using System;

namespace neoXPartner {
	/// <summary>
	/// 割引シールウィザード設定内容をすべて含んだクラス
	/// </summary>
	public class DiscWizardOption {
		/// <summary>
		/// 値引き率選択のみに対応したウィザードのオプション
		/// </summary>
        private bool onlyChangeDiscFlag = false;
        public bool OnlyChangeDiscFlag {
            get => onlyChangeDiscFlag;
            set => onlyChangeDiscFlag = value;
        }

        /// <summary>
        /// ウィザードのステップ１部分
        /// </summary>
        public Step1Option Step1 {
            get { return step1; }
            set { step1 = value; }
        }
        private Step1Option step1 = new Step1Option();

        /// <summary>
        /// ウィザードのステップ２部分
        /// </summary>
        public Step2Option Step2 {
            get { return step2; }
            set { step2 = value; }
        }
        private Step2Option step2 = new Step2Option();

        /// <summary>
        /// ウィザードのステップ３部分
        /// </summary>
        public Step3Option Step3 {
            get { return step3; }
            set { step3 = value; }
        }
        private Step3Option step3 = new Step3Option();

        /// <summary>
        /// ウィザードのステップ４部分
        /// </summary>
        public Step4Option Step4 {
            get { return step4; }
            set { step4 = value; }
        }
        private Step4Option step4 = new Step4Option();

        /// <summary>
        /// ウィザードのステップ５部分
        /// </summary>
        public Step5Option Step5 {
            get { return step5; }
            set { step5 = value; }
        }
        /// <summary>
        /// ウィザードのステップ5.5部分(UPC値下げ)
        /// </summary>
        public Step5Option Step6 {
            get { return step6; }
            set { step6 = value; }
        }
        private Step5Option step5 = new Step5Option();
        private Step5Option step6 = new Step5Option();

        /// <summary>
        /// ウィザードのステップ６部分
        /// </summary>
        public Step7Option Step7 {
            get { return step7; }
            set { step7 = value; }
        }
        private Step7Option step7 = new Step7Option();

        /// <summary>
        /// ラベルシールのオプション
        /// </summary>
        public LabelOption Label {
            get { return label; }
            set { label = value; }
        }
        private LabelOption label = new LabelOption();

        /// <summary>
        /// 等価判定メソッド
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            // Here base.Equals is reference equality, so comparing an instance with itself returns
            // true without walking the parts. Otherwise a null obj or one of another type gives
            // false.
            if (base.Equals(obj)) return true;
            DiscWizardOption target = obj as DiscWizardOption;
            if (target == null) return false;
            if (!target.step1.Equals(step1)) return false;
            if (!target.step2.Equals(step2)) return false;
            if (!target.step3.Equals(step3)) return false;
            if (!target.step4.Equals(step4)) return false;
            if (!target.step5.EqualsEx(step5)) return false;
            if (!target.step6.EqualsEx(step6)) return false;
            if (!target.step7.Equals(step7)) return false;
            if (!target.label.Equals(label)) return false;
            if (!target.onlyChangeDiscFlag.Equals(onlyChangeDiscFlag)) return false;
            return true;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// ディープ・コピーを作成します
        /// </summary>
        /// <returns></returns>
        public DiscWizardOption Copy() {
            // The default parts created by the constructor are replaced by copies, so the result
            // holds none of this instance's own step or label objects. How deep each part goes
            // depends on its own Copy.
            DiscWizardOption copyObj = new DiscWizardOption();
            copyObj.step1 = step1.Copy();
            copyObj.step2 = step2.Copy();
            copyObj.step3 = step3.Copy();
            copyObj.step4 = step4.Copy();
            copyObj.step5 = step5.Copy();
            copyObj.step6 = step6.Copy();
            copyObj.step7 = step7.Copy();
            copyObj.label = label.Copy();
            copyObj.onlyChangeDiscFlag = onlyChangeDiscFlag;

            return copyObj;
        }

        /// <summary>
        /// ステップ５に割引方法の項目があるかどうか
        /// </summary>
        internal bool HasDiscFlag() {
            // Returns at the first DiscountMethod child; an empty child list gives false.
            foreach (OutputBarcodeChild dalvenexChild in step5.Children) {
                if (dalvenexChild.ChildType == OutputBarcodeChildType.DiscountMethod) return true;
            }
            return false;
        }

        /// <summary>
        /// 割引率/割引額/新価格フラグをステップ５から取り出す
        /// </summary>
        /// <param name="percentF"></param>
        /// <param name="priceF"></param>
        /// <param name="newpriceF"></param>
        internal void GetDiscFlag(out int percentF, out int priceF, out int newpriceF) {
            // The defaults 1, 2 and 3 stay when step5 has no DiscountMethod child. The loop does
            // not stop at a match, so when several such children exist the last one wins, e.g.
            // children holding 4,5,6 and then 7,8,9 yield 7, 8 and 9.
            percentF = 1;
            priceF = 2;
            newpriceF = 3;
            foreach (OutputBarcodeChild dalvenexChild in step5.Children) {
                if (dalvenexChild.ChildType == OutputBarcodeChildType.DiscountMethod) {
                    percentF = dalvenexChild.PercentFlag;
                    priceF = dalvenexChild.PriceFlag;
                    newpriceF = dalvenexChild.NewPriceFlag;
                }
            }
        }
    }
}
