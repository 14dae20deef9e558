/*
 * Loads every label file in the label folder into PartnerLabel objects once, orders them by type
 * and size, and marks each one as a dalvenex label with a cut flag. Init must run before
 * GetLabelByCaption or Contains, because both only scan the public labels list that
 * ReadDalvenexLabelsList fills. Sorting splits the list into Mark, Gap and Contiue groups. Each
 * group is ordered by width, and labels of equal width are then ordered by height. The groups are
 * joined back in that order.
 */
using System;
using System.Collections.Generic;

using neoXPartner;
using System.IO;

namespace neoXPartner {
    /// <summary>
    /// dalvenexラベル管理クラス
    /// </summary>
    public class DalvenexLabelManager {
        #region メソッド

        /// <summary>
        /// 初期化を行う
        /// </summary>
        public void Init() {
            // Only the first call reads the files. isInit is set before the read, so later calls
            // keep the list as it is even if the folder changes.
            if (isInit) return;
            isInit = true;
            ReadDalvenexLabelsList();
        }
        /// <summary>
        /// ラベルをキャプションで取得
        /// </summary>
        /// <param name="caption"></param>
        /// <returns></returns>
        public PartnerLabel GetLabelByCaption(string caption) {
            // Scans in sorted order and returns the first label whose caption is equal by ordinal
            // string comparison. Returns null when nothing matches or Init has not run.
            foreach (PartnerLabel label in labels) {
                if (label.label.caption == caption) return label;
            }
            return null;
        }

        /// <summary>
        /// ラベルリストを読み取る
        /// </summary>
        private void ReadDalvenexLabelsList() {
            labels.Clear();
            //answer\\label\\にあるdalvenexラベル一覧を読み込む
            String labelPathName = PartnerPath.GetExeLabelPath();
            //ファイル情報の配列を生成し、ファイルマスタのファイル数を取得
            DirectoryInfo dirInfo = new DirectoryInfo(labelPathName);
            // GetFiles returns only the files directly in the folder, in no guaranteed order.
            // Every one is read as a label, and the sort fixes the order afterwards.
            FileInfo[] FileArray = dirInfo.GetFiles();
            //ファイル数分処理を繰り返す。
            foreach (FileInfo f in FileArray) {
                PartnerLabel l = new PartnerLabel();
                l.ReadFromLabelFile(f.FullName, DataCenter.GetET());
                labels.Add(l);
            }
            SortDalvenexLabel(labels);
            //dalvenex固有の属性を追加する
            //製本ラベルは強制的にカットしない
            labels.ForEach(lbl => {
                // A label with gapF zero or below may not be cut, unless it is a Contiue label.
                // For example, a Mark label with gapF 0 gets true, while a Contiue label with gapF
                // 0 or any label with gapF 2 gets false.
                if (lbl.label.gapF <= 0 && !(lbl.label.labelType == LabelType.Contiue)) {
                    lbl.label.isForbidCut = true;
                }
                else {
                    lbl.label.isForbidCut = false;
                }
                //dalvenex標準ラベルのマーク
                lbl.label.isDalvenexLabel = true;
            }
            );
        }
        /// <summary>
        /// 指定されたidは含まれているか？
        /// </summary>
        /// <param name="gid"></param>
        /// <returns></returns>
        public bool Contains(string gid) {
            foreach (PartnerLabel label in labels) {
                if (label.label.gid == gid) return true;
            }
            return false;
        }
        #region 
        /// <summary>
        /// シンセイラベルをソーティングする
        /// マーク,切り絵線,帯で。
        /// 高さ、幅、長さ->小->大で並び替えする
        /// gid等で保存順がばらばらだと、印刷枚数分ループするときに同じ処理を繰り返してThread.SleepするとGUIがペンディングする
        /// GUIが描く周期で複数ラベルが進行することはない。寧ろ交互に描かれると次のループまでコマ間が遅く見える。
        /// </summary>
        /// <param name="list"></param>
        private static void SortDalvenexLabel(List<PartnerLabel> list) {
            List<PartnerLabel> marks = new List<PartnerLabel>();
            List<PartnerLabel> gaps = new List<PartnerLabel>();
            List<PartnerLabel> contiue = new List<PartnerLabel>();

            //まずは種類で分ける作業
            foreach (PartnerLabel lb in list) {
                // A label whose type is none of these three matches no case and is not put back
                // into the list.
                switch (lb.label.labelType) {
                    case LabelType.Mark:
                        marks.Add(lb);
                        break;
                    case LabelType.Gap:
                        gaps.Add(lb);
                        break;
                    case LabelType.Contiue:
                        contiue.Add(lb);
                        break;
                }
            }

            //それぞれの集まりをソートする
            SortLabel(marks);
            SortLabel(gaps);
            SortLabel(contiue);

            // The caller's list is refilled in place, so the labels field ends up with marks
            // first, then gaps, then Contiue labels.
            list.Clear();
            list.AddRange(marks);
            list.AddRange(gaps);
            list.AddRange(contiue);
        }
        /// <summary>
        /// ラベルをソートする
        /// 面積が一緒のものを集める
        /// </summary>
        /// <param name="labels"></param>
        private static void SortLabel(List<PartnerLabel> labels) {
            //まずは看視分けする
            SortLabelByWidth(labels);
            //幅ごとに分ける
            SortLabelByHeight(labels);
        }
        /// <summary>
        /// 高さごとにラベルを分別する
        /// </summary>
        /// <param name="labels"></param>
        private static void SortLabelByHeight(List<PartnerLabel> labels) {
            // Groups labels by equal widthF, keeping the groups in order of first appearance.
            // Since SortLabelByWidth has already run, the groups come out from narrowest to
            // widest.
            List<List<PartnerLabel>> labelList = new List<List<PartnerLabel>>();
            foreach (PartnerLabel l in labels) {
                bool isWithIn = false;
                foreach (List<PartnerLabel> list in labelList) {
                    if (list[0].label.widthF == l.label.widthF) {
                        isWithIn = true;
                        list.Add(l);
                        break;
                    }
                }
                if (!isWithIn) {
                    List<PartnerLabel> ll = new List<PartnerLabel>();
                    ll.Add(l);
                    labelList.Add(ll);
                }
            }
            //ラベルは分けた順で入っているのをO(N)小さいのが判明した時点でてほじめからやり直すとする。
            labels.Clear();
            //1Mの走査
            foreach (List<PartnerLabel> list in labelList) {
                // Each width group is ordered by height before being appended, giving width
                // ascending, then height ascending. For example, widths 30,20,30 with heights
                // 5,9,2 come out as (20,9),(30,2),(30,5).
                SortLabelByHeightEx(list);
                labels.AddRange(list);
            }
        }

        /// <summary>
        /// ラベルの配列を高さでソートする
        /// </summary>
        /// <param name="labels"></param>
        private static void SortLabelByHeightEx(List<PartnerLabel> labels) {
            PartnerLabel min = null;
            // Selection sort: each pass finds the smallest heightF from i onward and swaps it into
            // i. Because the test is >=, the last of several equal values is taken, so equal
            // labels can change order. For example, heights 5,3,3 swap index 2 into 0, giving
            // 3,3,5.
            for (int i = 0; i < labels.Count; i++) {
                min = labels[i];
                int min_index = i;
                for (int j = i; j < labels.Count; j++) {
                    if (min.label.heightF >= labels[j].label.heightF) {
                        min = labels[j];
                        min_index = j;
                    }
                }
                if (min_index != i) {
                    min = labels[i];
                    labels[i] = labels[min_index];
                    labels[min_index] = min;
                }
            }
        }
        /// <summary>
        /// ラベルの配列を幅でソートする
        /// </summary>
        /// <param name="labels"></param>
        private static void SortLabelByWidth(List<PartnerLabel> labels) {
            PartnerLabel min = null;
            // Same selection sort as SortLabelByHeightEx, but on widthF. Order among equal widths
            // is not kept.
            for (int i = 0; i < labels.Count; i++) {
                min = labels[i];
                int min_index = i;
                for (int j = i; j < labels.Count; j++) {
                    if (min.label.widthF >= labels[j].label.widthF) {
                        min = labels[j];
                        min_index = j;
                    }
                }
                if (min_index != i) {
                    min = labels[i];
                    labels[i] = labels[min_index];
                    labels[min_index] = min;
                }
            }
        }

        #endregion
        #endregion
        #region メンバ変数
        public List<PartnerLabel> labels = new List<PartnerLabel>();


        bool isInit = false;
        #endregion

    }
}
