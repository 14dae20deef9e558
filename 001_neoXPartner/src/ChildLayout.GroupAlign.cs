/*
 * Aligns, evenly spaces and page-shifts the item groups of a child layout, and also handles group
 * locking, key-item selection, resetting an image to its original size, and queries over composite
 * and formula items. The alignment methods first find the active groups. They then derive a target
 * edge or centre from their shown coordinates and sizes, swapping width and height for items
 * rotated 90 or 270 degrees. Each group is shifted with Move by the difference from its current
 * position, and the method returns whether any offset was non-zero. Methods measured against the
 * label rotate a copy of it to match the layout rotation, so sizes and margins are read in the
 * shown orientation. Composite children are reached by following firstItemKey and nextItemKey
 * lookups into items, and formula dependencies are found through Formula.FromFormulaString;
 * EnableChangeFormulaAndComItemDataLen uses both to climb from an item to the parents whose length
 * depends on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 子レイアウト
    /// </summary>
    public partial class ChildLayout : IDisposable,IUndoWrite,IWriteTail
    {
        #region 描画

        /// <summary>
        /// Moves the single active group so its lower edge sits on the label's bottom margin. It
        /// returns false without moving anything when no group or more than one group is active.
        /// Only the vertical position changes.
        /// </summary>
        public bool SetGroupBottom()
        {
            // R90 rotates a copy of the label once and R270 rotates it three times, so width,
            // height and margins are read in the orientation the layout is shown in. The rotation
            // is applied to the copy, not to the object GetLabel returned.
            PartnerLabel label = GetLabel();
            if (rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            // Height defaults to GetHeightD. For the sideways rotations the rotated copy's height
            // is used instead, and a free-size label overrides both with its last cut line
            // position, so cutLineLoc must hold at least one entry.
            int labelHeight = (int)GetHeightD();
            if (rotation == LabelRotation.R90 || rotation == LabelRotation.R270)
            {
                labelHeight = (int)label.heightD;
            }
            if (header.isFreeSize)
            {
                labelHeight = freeSize.cutLineLoc[freeSize.cutLineLoc.Count - 1];
            }
            // The first pass only counts active groups and returns at the second one, so the move
            // below runs only when exactly one group is active; dataChanged is still false on
            // those early returns.
            int activeGroupCount = 0;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    activeGroupCount++;
                    if (activeGroupCount > 1) return dataChanged;
                }
            }
            if (activeGroupCount < 1) return dataChanged;

            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);// Level1グループのX/Y座標を取得
                    // For items rotated 90 or 270 degrees the stored width is what shows as
                    // height, so the two are swapped. Groups without an item use their height as
                    // stored.
                    int h = group.height;
                    if (group.item != null)
                    {
                        h = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.height : group.width);
                    }
                    // The margin kept below the group is bottomMarginD, except when pageDir is
                    // Dir180, where topMarginD is used instead.
                    int margin = (int)label.bottomMarginD;
                    if (printSetting.pageDir == PageDir.Dir180)
                    {
                        margin = (int)label.topMarginD;
                    }
                    // The offset passed to Move is the difference from the current y. Example:
                    // labelHeight 500, margin 20, h 100 and y 300 give an offset of 80, so the
                    // group's top moves to 380 and its bottom edge to 480, which is 20 above the
                    // label edge.
                    group.Move(0, Convert.ToInt32(labelHeight - margin - h - y), false);
                    if (labelHeight - margin - h - y != 0)
                    {
                        dataChanged = true;
                    }
                    // Only the first active group is handled; the count check above ensures there
                    // is no other.
                    break;
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Centres the single active group horizontally on the label, using the same
        /// one-active-group rule and rotated label copy as SetGroupBottom. The free-size cut line
        /// is not consulted here.
        /// </summary>
        public bool SetGroupXCenter()
        {
            PartnerLabel label = GetLabel();
            if (rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            int activeGroupCount = 0;

            bool dataChanged = false;

            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    activeGroupCount++;
                    if (activeGroupCount > 1) return dataChanged;
                }
            }
            if (activeGroupCount < 1) return dataChanged;
            // allWidth is twice the target centre: the width minus the right margin plus the left
            // margin. Example: width 400, right margin 20 and left margin 40 give 420, so the
            // centre is 210, midway between the left margin at 40 and the right limit at 380.
            float allWidth = (float)(label.widthD - label.rightMarginD + label.leftMarginD);
            if (rotation == LabelRotation.R90 || rotation == LabelRotation.R270)
            {
                // For sideways rotations the span comes from GetHeightD instead, and with page
                // direction Dir180 the signs of the two margins are swapped.
                allWidth = GetHeightD() - (float)label.rightMarginD + (float)label.leftMarginD;
                if (printSetting.pageDir == PageDir.Dir180)
                {
                    allWidth = GetHeightD() + (float)label.rightMarginD - (float)label.leftMarginD;
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);// Level1グループのX/Y座標を取得
                    int w = group.width;
                    if (group.item != null)
                    {
                        w = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.width : group.height);
                    }
                    // Example with centre 210: a group 100 wide at x 100 gets offset 210 - 50 -
                    // 100 = 60 and ends at 160..260. The integer halves drop any remainder, so an
                    // odd width leaves the group one unit short of exact centre.
                    group.Move((int)(allWidth / 2) - w / 2 - x, 0, false);
                    if ((int)(allWidth / 2) - w / 2 - x != 0)
                    {
                        dataChanged = true;
                    }
                    break;
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Centres the single active group vertically between the top and bottom margins. The label
        /// height is read the same way SetGroupBottom reads it, including the free-size cut line.
        /// </summary>
        public bool SetGroupYCenter()
        {
            PartnerLabel label = GetLabel();
            if (rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            float labelHeight = GetHeightD();
            if (rotation == LabelRotation.R270 || rotation == LabelRotation.R90)
            {
                labelHeight = (float)label.heightD;
            }
            if (header.isFreeSize)
            {
                labelHeight = freeSize.cutLineLoc[freeSize.cutLineLoc.Count - 1];
            }
            int activeGroupCount = 0;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    activeGroupCount++;
                    if (activeGroupCount > 1) return dataChanged;
                }
            }
            if (activeGroupCount < 1) return dataChanged;

            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    int h = group.height;
                    if (group.item != null)
                    {
                        h = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.height : group.width);
                    }
                    // margin here holds twice the target centre line: the height minus the bottom
                    // margin plus the top margin, with the margin signs swapped for Dir180.
                    // Example: height 500, top 30 and bottom 10 give 520, so a group 100 high is
                    // placed at y 260 - 50 = 210, centred between 30 and 490.
                    float margin = labelHeight - (float)label.bottomMarginD + (float)label.topMarginD;
                    if (printSetting.pageDir == PageDir.Dir180)
                    {
                        margin = labelHeight + (float)label.bottomMarginD - (float)label.topMarginD;
                    }
                    group.Move(0, (int)(margin / 2) - h / 2 - y, false);
                    if ((int)(margin / 2) - h / 2 - y != 0)
                    {
                        dataChanged = true;
                    }
                    break;
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Tells whether horizontal equal spacing can be offered. It needs at least three active
        /// groups, none of them locked, and a positive gap left after the groups' stored widths are
        /// subtracted from the span they cover. It moves nothing.
        /// </summary>
        public bool EnableGroupXEqual()
        {
            List<ItemGroup> groupsAct = new List<ItemGroup>();
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    groupsAct.Add(group);
                    // One locked active group is enough to refuse, even before the remaining
                    // groups are collected.
                    if (group.isLock) return false;
                }
            }

            if (groupsAct.Count <= 2) return false;
            int x;
            int y;

            groupsAct[0].GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得

            // max collects the smallest x and min the largest right edge among the active groups.
            // Both start from the first group, so the loop needs no sentinel.
            int max = x;
            int min = x + groupsAct[0].width;
            int widthSum = 0;

            foreach (ItemGroup group in groupsAct)
            {
                group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                if (max > x)
                {
                    max = x;
                }
                if (min < x + group.width)
                {
                    min = x + group.width;
                }
                widthSum += group.width;
            }
            // interval is the gap for each space between neighbours, using integer arithmetic, so
            // fractions are dropped. Example: a span of 0..120 holding widths 10, 10 and 20 leaves
            // 80 across two gaps, giving 40. Overlapping groups give zero or less, which disables
            // the command.
            int interval = Convert.ToInt32((min - max - widthSum) / (groupsAct.Count - 1));
            if (interval > 0) return true;
            return false;
        }

        /// <summary>
        /// Spreads the active groups so the gaps between neighbours are equal, while the leftmost
        /// and rightmost groups keep their places. Two active groups are enough to pass the guard
        /// here, and lock state is not checked. Sizes come from GetShowSize.
        /// </summary>
        public bool SetGroupXEqual()
        {
            List<ItemGroup> groupsAct = new List<ItemGroup>();
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    groupsAct.Add(group);
                }
            }

            // With one or no active group there is nothing to spread, and false is returned.
            if (groupsAct.Count <= 1) return dataChanged;
            int x;
            int y;
            int w;
            int h;

            groupsAct[0].GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
            int max = x;
            groupsAct[0].GetShowSize(out w, out h);  // Level1グループのX/Y座標を取得
            int min = x + w;
            int widthSum = 0;

            foreach (ItemGroup group in groupsAct)
            {
                group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                if (max > x)
                {
                    max = x;
                }
                group.GetShowSize(out w, out h);  // Level1グループのX/Y座標を取得
                if (min < x + w)
                {
                    min = x + w;
                }
                widthSum += w;
            }
            // Float division keeps the fractional part of the gap; each target is truncated
            // separately later. If the total width fills or overflows the span, there is nothing
            // to distribute and the method returns with nothing moved.
            float interval = (float)(min - max - widthSum) / (float)(groupsAct.Count - 1);
            if (interval <= 0) return dataChanged;

            // Bubble sort of the active groups by their current x, so index order matches
            // left-to-right order before positions are assigned. Groups with equal x keep their
            // collected order.
            for (int i = 0; i < groupsAct.Count; i++)
            {
                for (int j = 0; j < groupsAct.Count - 1 - i; j++)
                {
                    int x1;
                    int y1;
                    groupsAct[j].GetShowCoordinate(out x1, out y1);  // Level1グループのX/Y座標を取得
                    int x2;
                    int y2;
                    groupsAct[j + 1].GetShowCoordinate(out x2, out y2);  // Level1グループのX/Y座標を取得
                    if (x1 > x2)
                    {
                        ItemGroup tgroup = groupsAct[j];
                        groupsAct[j] = groupsAct[j + 1];
                        groupsAct[j + 1] = tgroup;
                    }
                }
            }
            widthSum = 0;
            // Groups 1 to Count-2 are placed; the first and last define the span and are skipped.
            // Each target is the span start plus the widths of all groups before it plus i gaps.
            // Example: groups at x 0 (w 10), 30 (w 10) and 100 (w 20) give interval 40; the middle
            // one gets 0 + 10 + 40 - 30 = 20 and moves to 50, leaving gaps of 40 on both sides.
            for (int i = 1; i < groupsAct.Count - 1; i++)
            {
                int x1;
                int y1;
                groupsAct[i - 1].GetShowCoordinate(out x1, out y1);  // Level1グループのX/Y座標を取得
                groupsAct[i - 1].GetShowSize(out w, out h);  // Level1グループのX/Y座標を取得
                widthSum += w;
                int x2;
                int y2;
                groupsAct[i].GetShowCoordinate(out x2, out y2);
                // The target is computed from widths and the float gap, not from earlier moved
                // positions, so truncation does not build up from group to group.
                int mv = (int)(max + widthSum + interval * i - x2);
                groupsAct[i].Move(mv, 0, false);
                if (mv != 0)
                {
                    dataChanged = true;
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Vertical counterpart of EnableGroupXEqual. It needs at least three active, unlocked
        /// groups and a positive integer gap once their stored heights are subtracted from the span
        /// between the topmost y and the lowest bottom edge.
        /// </summary>
        public bool EnableGroupYEqual()
        {
            List<ItemGroup> groupsAct = new List<ItemGroup>();
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    groupsAct.Add(group);
                    if (group.isLock) return false;
                }
            }

            if (groupsAct.Count <= 2) return false;
            int x;
            int y;
            int w;
            int h;

            groupsAct[0].GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得

            int max = y;
            int min = y + groupsAct[0].height;
            int heightSum = 0;
            foreach (ItemGroup group in groupsAct)
            {
                group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                if (max > y)
                {
                    max = y;
                }
                if (min < y + group.height)
                {
                    min = y + group.height;
                }
                heightSum += group.height;
            }
            int interval = Convert.ToInt32((min - max - heightSum) / (groupsAct.Count - 1));
            return interval > 0;
        }

        /// <summary>
        /// Vertical counterpart of SetGroupXEqual. Groups are bubble-sorted by y, the topmost and
        /// bottommost stay put, and each middle group moves to the top of the span plus the heights
        /// of the groups above it plus i gaps.
        /// </summary>
        public bool SetGroupYEqual()
        {
            List<ItemGroup> groupsAct = new List<ItemGroup>();
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    groupsAct.Add(group);
                }
            }

            if (groupsAct.Count <= 1) return dataChanged;
            int x;
            int y;
            int w;
            int h;

            groupsAct[0].GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
            int max = y;
            groupsAct[0].GetShowSize(out w, out h);  // Level1グループのX/Y座標を取得
            int min = y + h;
            int heightSum = 0;
            foreach (ItemGroup group in groupsAct)
            {
                group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                group.GetShowSize(out w, out h);  // Level1グループのX/Y座標を取得
                if (max > y)
                {
                    max = y;
                }
                if (min < y + h)
                {
                    min = y + h;
                }
                heightSum += h;
            }
            // Example: tops at 0 (h 20), 50 (h 20) and 200 (h 40) span 0..240 with 80 of total
            // height, so each of the two gaps is 80 and the middle group moves from 50 to 100.
            float interval = (float)(min - max - heightSum) / (float)(groupsAct.Count - 1);
            if (interval <= 0) return dataChanged;

            for (int i = 0; i < groupsAct.Count; i++)
            {
                for (int j = 0; j < groupsAct.Count - 1 - i; j++)
                {
                    int x1;
                    int y1;
                    groupsAct[j].GetShowCoordinate(out x1, out y1);  // Level1グループのX/Y座標を取得
                    int x2;
                    int y2;
                    groupsAct[j + 1].GetShowCoordinate(out x2, out y2);  // Level1グループのX/Y座標を取得
                    if (y1 > y2)
                    {
                        ItemGroup tgroup = groupsAct[j];
                        groupsAct[j] = groupsAct[j + 1];
                        groupsAct[j + 1] = tgroup;
                    }
                }
            }
            heightSum = 0;
            for (int i = 1; i < groupsAct.Count - 1; i++)
            {
                int x1;
                int y1;
                groupsAct[i - 1].GetShowCoordinate(out x1, out y1);  // Level1グループのX/Y座標を取得
                groupsAct[i - 1].GetShowSize(out w, out h);  // Level1グループのX/Y座標を取得
                heightSum += h;
                int x2;
                int y2;
                groupsAct[i].GetShowCoordinate(out x2, out y2);  // Level1グループのX/Y座標を取得
                int mv = (int)(max + heightSum + interval * i - y2);
                groupsAct[i].Move(0, mv, false);
                if (mv != 0)
                {
                    dataChanged = true;
                }
            }
            return dataChanged;
        }
        /// <summary>
        /// Moves every active group so its x equals the smallest x among the active groups. 10000
        /// is only the starting bound, replaced by any active x below it. Inactive groups are read
        /// but never moved, and with no active group nothing moves and false is returned.
        /// </summary>
        public bool SetGroupsAlignLeft()
        {
            int left = 10000;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                int x;
                int y;
                group.GetShowCoordinate(out x, out y);
                if (group.isActived && x < left)
                {
                    left = x;
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    // A group already on the common left edge gets offset 0 and does not set
                    // dataChanged.
                    group.Move(left - x, 0, false);
                    if (left - x != 0)
                    {
                        dataChanged = true;
                    }
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Centres every active group horizontally on the widest active group, using
        /// rotation-adjusted widths. The widest is found in a first pass, and its own offset works
        /// out to zero.
        /// </summary>
        public bool SetGroupsAlignCenter()
        {
            bool dataChanged = false;
            ItemGroup refGroup = null;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int refWidth = 0; // 参照オブジェクトの幅
                    int width = 0;// 比較対象オブジェクトの幅

                    // The first active group seeds the reference. Later groups replace it only
                    // when strictly wider, so among equal widths the earliest in groups wins.
                    if (refGroup == null)
                    {
                        refGroup = group;
                    }

                    refWidth = refGroup.width; //仕様見直しのため、回転内容反映しない
                    if (refGroup.item != null)
                    {
                        refWidth = ((refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? refGroup.width : refGroup.height);
                    }

                    width = group.width; //仕様見直しのため、回転内容反映しない
                    if (group.item != null)
                    {
                        width = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.width : group.height);
                    }
                    if (width > refWidth)
                    {
                        refGroup = group;
                    }
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    int refx;
                    int refy;
                    refGroup.GetShowCoordinate(out refx, out refy);  // Level1グループのX/Y座標を取得
                    int refw = 0;
                    int w = 0;
                    refw = refGroup.width; //仕様見直しのため、回転内容反映しない
                    if (refGroup.item != null)
                    {
                        refw = ((refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? refGroup.width : refGroup.height);
                    }
                    w = group.width; //仕様見直しのため、回転内容反映しない
                    if (group.item != null)
                    {
                        w = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.width : group.height);
                    }
                    // Example: a reference at x 50 that is 200 wide has its centre at 150; a group
                    // 60 wide at x 10 moves by 50 + 100 - 10 - 30 = 110 to x 120, spanning
                    // 120..180.
                    group.Move(refx + refw / 2 - x - w / 2, 0, false);
                    if (refx + refw / 2 - x - w / 2 != 0)
                    {
                        dataChanged = true;
                    }
                }
            }
            return dataChanged;
        }


        /// <summary>
        /// Right-aligns the active groups on the largest right edge, which is x plus the
        /// rotation-adjusted width. The variable left starts at -50000 and holds that edge.
        /// </summary>
        public bool SetGroupsAlignRight()
        {
            int left = -50000;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    // right starts as the rotation-adjusted width; the edge compared below is x
                    // plus that width.
                    int right = group.width;

                    if (group.item != null)
                    {
                        right = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.width : group.height);
                    }
                    if (x + right > left)
                    {
                        left = x + right;
                    }
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    int right = group.width;
                    if (group.item != null)
                    {
                        right = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.width : group.height);
                    }
                    // Each group's new x is the common right edge minus its own width. Example:
                    // with a right edge at 300, a group 80 wide at x 100 gets offset 120 and ends
                    // at 220..300.
                    group.Move(left - right - x, 0, false);
                    if (left - right - x != 0)
                        dataChanged = true;
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Moves every active group so its y equals the smallest active y, with 10000 as the
        /// starting bound; this mirrors SetGroupsAlignLeft.
        /// </summary>
        public bool SetGroupsAlignTop()
        {
            int top = 10000;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                int x;
                int y;
                group.GetShowCoordinate(out x, out y);
                if (group.isActived && y < top)
                {
                    top = y;
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    group.Move(0, top - y, false);
                    if (top - y != 0)
                    {
                        dataChanged = true;
                    }
                }
            }
            return dataChanged;
        }

        /// <summary>
        /// Centres every active group vertically on the tallest active group, using
        /// rotation-adjusted heights. The first of several equally tall groups stays the reference.
        /// </summary>
        public bool SetGroupsAlignMiddle()
        {
            ItemGroup refGroup = null;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int refHeight = 0; // 参照オブジェクトの高さ
                    int height = 0;// 比較対象オブジェクトの高さ

                    if (refGroup == null)
                    {
                        refGroup = group;
                    }

                    refHeight = refGroup.height; //仕様見直しのため、回転内容反映しない
                    if (refGroup.item != null)
                    {
                        refHeight = ((refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? refGroup.height : refGroup.width);
                    }

                    height = group.height; //仕様見直しのため、回転内容反映しない
                    if (group.item != null)
                    {
                        height = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.height : group.width);
                    }
                    if (height > refHeight)
                    {
                        refGroup = group;
                    }
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    refGroup.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    int yto;
                    int hto;
                    // yto and hto receive the group's x and y in that order, so hto is the
                    // vertical position used below, while x and y hold the reference group's
                    // position.
                    group.GetShowCoordinate(out yto, out hto);  // Level1グループのX/Y座標を取得
                    int refh = 0;
                    int h = 0;
                    refh = refGroup.height; //仕様見直しのため、回転内容反映しない
                    if (refGroup.item != null)
                    {
                        refh = ((refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || refGroup.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? refGroup.height : refGroup.width);
                    }
                    h = group.height; //仕様見直しのため、回転内容反映しない
                    if (group.item != null)
                    {
                        h = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.height : group.width);
                    }
                    // Example: a reference at y 40 with height 100 has its middle at 90; a group
                    // 30 high at y 200 moves by 40 + 50 - 200 - 15 = -125 to y 75, spanning
                    // 75..105.
                    group.Move(0, y + refh / 2 - hto - h / 2, false);
                    if (y + refh / 2 - hto - h / 2 != 0)
                    {
                        dataChanged = true;
                    }
                }
            }
            return dataChanged;
        }


        /// <summary>
        /// Aligns the bottom edges of the active groups on the lowest one, found as y plus the
        /// rotation-adjusted height, starting from -50000. Each group's new y is that edge minus
        /// its own height.
        /// </summary>
        public bool SetGroupsAlignBottom()
        {
            int bottom = -50000;
            bool dataChanged = false;
            foreach (ItemGroup group in groups)
            {
                int x;
                int y;
                group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                if (group.isActived)
                {
                    int down = group.height;
                    if (group.item != null)
                    {
                        down = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.height : group.width);
                    }
                    if (y + down > bottom)
                    {
                        bottom = y + down;
                    }
                }
            }
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    int x;
                    int y;
                    group.GetShowCoordinate(out x, out y);  // Level1グループのX/Y座標を取得
                    int down = group.height;
                    if (group.item != null)
                    {
                        down = ((group.item.itemBase.printProperty.rotate == ItemRotate.Rotate0 || group.item.itemBase.printProperty.rotate == ItemRotate.Rotate180) ? group.height : group.width);
                    }
                    group.Move(0, bottom - down - y, false);
                    if (bottom - down - y != 0)
                        dataChanged = true;
                }
            }
            return dataChanged;
        }

        // 二面分割項目をシフト
        public void ShiftTwoPageItem()
        {
            // Only two-page layouts are shifted. Every group, active or not, moves by one label
            // height or one rotated label width: groups beyond that boundary move back by it, and
            // all others, including one exactly on it, move forward by it. Example: with heightD
            // 200, a group at y 250 moves to 50 and one at y 50 moves to 250.
            if (!header.isTowPages) return;
            PartnerLabel label = GetLabel();
            if (rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }

            // For R0 and R180 the shift is vertical by heightD; for R90 and R270 it is horizontal
            // by widthD of the rotated copy.
            if (rotation == LabelRotation.R0)
            {
                foreach (ItemGroup group in groups)
                {
                    if (group.y > (long)label.heightD)
                    {
                        group.Move(0, -(int)label.heightD, false);
                    }
                    else
                    {
                        group.Move(0, (int)label.heightD, false);
                    }
                }
            }
            if (rotation == LabelRotation.R90)
            {
                foreach (ItemGroup group in groups)
                {
                    if (group.x > (long)label.widthD)
                    {
                        group.Move(-(int)label.widthD, 0, false);
                    }
                    else
                    {
                        group.Move((int)label.widthD, 0, false);
                    }
                }
            }
            if (rotation == LabelRotation.R180)
            {
                foreach (ItemGroup group in groups)
                {
                    if (group.y > (long)label.heightD)
                    {
                        group.Move(0, -(int)label.heightD, false);
                    }
                    else
                    {
                        group.Move(0, (int)label.heightD, false);
                    }
                }
            }
            if (rotation == LabelRotation.R270)
            {
                foreach (ItemGroup group in groups)
                {
                    if (group.x > (long)label.widthD)
                    {
                        group.Move(-(int)label.widthD, 0, false);
                    }
                    else
                    {
                        group.Move((int)label.widthD, 0, false);
                    }
                }
            }
        }
        public void RotateCopyPrintArea(ItemRotate r)
        {
            // Both print areas, area1 and area2, receive the requested item rotation together with
            // the current layout rotation.
            LabelRotation rotation90R180R270 = this.rotation;

            area1.SetRotation(r, rotation90R180R270);
            area2.SetRotation(r, rotation90R180R270);
        }
        public void RotateCopyPrintAreaNext()
        {
            // Like RotateCopyPrintArea, but SetRotationNext is called on both areas with only the
            // layout rotation.
            LabelRotation rotation90R180R270 = this.rotation;

            area1.SetRotationNext(rotation90R180R270);
            area2.SetRotationNext(rotation90R180R270);
        }
        #endregion

        #region　グループ操作

        /// <summary>
        /// 指定のグループをロックする
        /// </summary>
        /// <param name="lockGroup"></param>
        public void LockGroups(bool lockGroup)
        {
            // Only groups that are both top-level and active take the new lock state; all other
            // groups keep theirs.
            foreach (ItemGroup group in groups)
            {
                if (group.isTopGroup && group.isActived)
                {
                    group.isLock = lockGroup;
                }
            }
        }

        /// <summary>
        /// すべてグループをロックする / アンロックする
        /// </summary>
        /// <param name="lockGroup"></param>
        public void LockAllGroups(bool lockGroup)
        {
            // Applies to every group whose IsPrintOut returns true, whether or not it is selected;
            // other groups are left as they are.
            foreach (ItemGroup group in groups)
            {
                if (group.IsPrintOut())
                {
                    group.isLock = lockGroup;
                }
            }
        }

        #endregion

        #region オブジェクト
        /// <summary>
        /// 鍵項目の設定
        /// </summary>
        /// <param name="v"></param>
        public void SetKeyItem(bool v)
        {
            // Acts only when exactly one item is active. The previous key id is kept so that
            // unsetting can pick a different item and, failing that, put it back.
            List<LayoutItemBase> actItems = GetActiveItems();
            if (actItems.Count != 1) return;
            string preKeyItemID = owner.header.keyItem;

            // When unsetting, the first entry in the input order whose id differs from the
            // previous key becomes the new key item.
            if (!v)
            {
                owner.header.keyItem = "";
                List<LayoutInputStruct> orderList = GetInputOrder();
                foreach (LayoutInputStruct inputStruct in orderList)
                {
                    if (inputStruct.id != preKeyItemID)
                    {
                        owner.header.keyItem = inputStruct.id;
                        break;
                    }
                }
                // If the input order offers none, the first non-line item whose data source is not
                // a formula and whose id differs is chosen.
                if (owner.header.keyItem == "")
                {
                    foreach (LayoutItemBase item in items)
                    {
                        if (item is LineItem) continue;
                        if (!item.IsDataSourceFormula())
                        {
                            if (item.itemBase.id != preKeyItemID)
                            {
                                owner.header.keyItem = item.itemBase.id;
                                break;
                            }
                        }
                    }
                    // Line items are tried only as a last resort, after every other non-formula
                    // item has been skipped.
                    if (owner.header.keyItem == "")
                    {
                        foreach (LayoutItemBase item in items)
                        {
                            if (item is LineItem)
                            {
                                if (item.itemBase.id != preKeyItemID)
                                {
                                    owner.header.keyItem = item.itemBase.id;
                                    break;
                                }
                            }
                        }
                    }
                }
                // If nothing qualifies, the previous key is restored, so unsetting the only
                // candidate changes nothing.
                if (owner.header.keyItem == "")
                {
                    owner.header.keyItem = preKeyItemID;
                }
                return;
            }
            // When setting, each active group is examined: a group with an item contributes that
            // item's id, and a group without one contributes every second-actived subgroup that
            // has an item. Later assignments overwrite earlier ones, so the last match wins.
            foreach (ItemGroup group in groups)
            {
                if (group.isActived)
                {
                    if (group.item != null)
                    {
                        if (v)
                        {
                            owner.header.keyItem = group.item.itemBase.id;
                        }
                    }
                    else
                    {
                        List<ItemGroup> secGroup = group.GetAllGroups();
                        foreach (ItemGroup item in secGroup)
                        {
                            if (item.isSecondActived && item.item != null)
                            {
                                if (v)
                                {
                                    owner.header.keyItem = item.item.itemBase.id;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// バーコード鍵項目の設定
        /// </summary>
        /// <param name="v"></param>
        public void SetKeyBarcode(bool v)
        {
            // Only a single active item that is a BarcodeItem changes keyBarcodeItem; any other
            // selection leaves it untouched. Unsetting clears it to an empty string without
            // choosing a replacement.
            List<LayoutItemBase> items = GetActiveItems();
            if (items.Count != 1) return;
            LayoutItemBase item = items[0];
            BarcodeItem barItem = item as BarcodeItem;
            if (barItem == null) return;

            if (!v)
            {
                owner.header.keyBarcodeItem = "";
            }
            else
            {
                owner.header.keyBarcodeItem = barItem.itemBase.id;
            }
        }

        /// <summary>
        /// テキスト鍵項目の設定
        /// </summary>
        /// <param name="v"></param>
        public void SetKeyText(bool v)
        {
            // With exactly one active item of any type, stores its id as indexItemId or clears it.
            List<LayoutItemBase> items = GetActiveItems();
            if (items.Count != 1) return;
            if (v)
            {
                owner.header.indexItemId = items[0].itemBase.id;
            }
            else
            {
                owner.header.indexItemId = "";
            }
        }

        /// <summary>
        /// 原寸反映
        /// </summary>
        /// <param name="et"></param>
        public void SetImageOrgSize(EncodeTransfer et)
        {
            // Resets a single active ImageItem with a fixed data source to its original image and
            // rebuilds it; any other selection returns with no effect.
            List<LayoutItemBase> items = GetActiveItems();
            if (items.Count != 1) return;
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            LayoutItemBase item = items[0];
            if (item is ImageItem)
            {
                ImageItem iitem = item as ImageItem;
                if (!iitem.IsDataSource(DataSource.Fix)) return;

                // When the fixed image is also used by other items, the user chooses: Yes
                // continues on the shared image, No calls CopyImageToResize before continuing, and
                // Cancel stops with nothing changed. The No button is the default.
                if (iitem.CheckImageFixUsedByOthers())
                {
                    DialogResult res = MessageBox.Show(MessageRes.ResizeImageUsedByOuthers, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    switch (res)
                    {
                        case DialogResult.Yes:
                            break;
                        case DialogResult.No:
                            iitem.CopyImageToResize(et);
                            break;
                        case DialogResult.Cancel:
                            return;
                        default:
                            break;
                    }
                }
                #region 固定データ原寸
                int fixdataNo = 0;
                // fixDatas maps the item's fixDataNo to a string that must parse as an int image
                // number. If it does not parse, the image copy is skipped but the item is still
                // rebuilt below; a missing current or original image instead returns before the
                // rebuild.
                string fixdataNoStr = fixDatas[iitem.item.fixDataNo];
                if (int.TryParse(fixdataNoStr, out fixdataNo))
                {
                    PartnerImage pimage = data.imageManager.GetImage(fixdataNo);
                    if (pimage == null) return;

                    PartnerImage pimageOrg = data.imageManager.GetOrgImage(fixdataNo);
                    if (pimageOrg == null) return;
                    // CopyTo is called on the original image with the current image as the target.
                    pimageOrg.CopyTo(pimage);
                }
                #endregion
                iitem.SetXS();
                iitem.Make(et);
                iitem.MakeSize(et);
            }
        }

        /// <summary>
        /// 複合項目の子であるか
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool IsComItemChild(LayoutItemBase item)
        {
            // Checks every other item that is a composite or extended composite parent and walks
            // its child chain, returning true on the first id match. The item is skipped as its
            // own parent, and only ids are compared, because the composite walk returns copies.
            foreach (LayoutItemBase parent in items)
            {
                if (parent.itemBase.id == item.itemBase.id) continue;
                if (parent.IsDataSource(DataSource.Composite))
                {
                    List<LayoutItemBase> children = GetComChildrenList(parent);
                    foreach (LayoutItemBase child in children)
                    {
                        if (child.itemBase.id == item.itemBase.id) return true;
                    }
                }
                if (parent.IsExtendDataSource(DataSource.Composite))
                {
                    List<LayoutItemBase> exChildren = GetExComChildrenList(parent);
                    foreach (LayoutItemBase child in exChildren)
                    {
                        if (child.itemBase.id == item.itemBase.id) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 複合項目の子リスト（コピー）を取得
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public List<LayoutItemBase> GetComChildrenList(LayoutItemBase item)
        {
            // Follows the chain from comProperty.firstItemKey through each child's nextItemKey
            // until the items indexer yields null, adding a copy of each child. A null or
            // non-composite item gives an empty list. No visited set is kept, so the chain must
            // end.
            List<LayoutItemBase> children = new List<LayoutItemBase>();
            if (item == null) return children;
            if (!item.IsDataSource(DataSource.Composite)) return children;
            LayoutItemBase child = items[item.itemBase.comProperty.firstItemKey];
            while (child != null)
            {
                children.Add(child.Copy());
                child = items[child.itemBase.comProperty.nextItemKey];
            }
            return children;
        }

        /// <summary>
        /// 拡張複合項目の子リストを取得
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public List<LayoutItemBase> GetExComChildrenList(LayoutItemBase item)
        {
            // Same chain walk for extended composite parents, but the list holds the objects
            // returned by the items indexer rather than copies.
            List<LayoutItemBase> children = new List<LayoutItemBase>();
            if (item == null) return children;
            if (!item.IsExtendDataSource(DataSource.Composite)) return children;
            LayoutItemBase child = items[item.itemBase.comProperty.firstItemKey];
            while (child != null)
            {
                children.Add(child);
                child = items[child.itemBase.comProperty.nextItemKey];
            }
            return children;
        }

        /// <summary>
        /// 複合項目親は子順に取得する　計算項目の幅計算などに使用
        /// 複合項目では＠＠ORL＠＠または＠＠ORR＠＠を使用するときに　親のみのAdd/Editはエラーとなる
        /// 親項目の自動文字サイズ調整を行うために
        /// 手修正 ENH60003_1	TASK #35170: 複合項目子フィールド移動済（2013－02／新元号対応）後の改修処理の見直し
        /// </summary>
        /// <param name="item"></param>
        /// <param name="et"></param>
        /// <param name="expectParentId"></param>
        /// <returns></returns>
        public bool EnableChangeFormulaAndComItemDataLen(LayoutItemBase item, EncodeTransfer et, string expectParentId = null)
        {
            // EnableChangeDataLen reports through its ref flag whether this item's data length may
            // change; if it may not, the answer is false at once.
            bool EnableChange = false;
            int checkLen = 0;
            EnableChangeDataLen(item, ref EnableChange, ref checkLen);
            if (!EnableChange) return false;

            // Every parent except expectParentId is examined for a dependency on the item, either
            // as a link in its composite chain or as a result of its formula.
            foreach (LayoutItemBase parent in items)
            {
                if (parent.itemBase.id == expectParentId) continue;
                if (parent.IsDataSource(DataSource.Composite))
                {
                    LayoutItemBase children = items[parent.itemBase.comProperty.firstItemKey];
                    while (children != null)
                    {
                        // Once the item is found in a chain, DateTimeItem children whose
                        // compositeMode is not SourceData are passed over and the walk continues.
                        // Otherwise the parent's own length check must allow the change, and then
                        // a recursive check of the parent decides. The first matching parent ends
                        // the search, so a change passes only if each parent reached this way
                        // allows it.
                        if (children.itemBase.id == item.itemBase.id)
                        {
                            //手修正 ENH60003_1	TASK #35170: 複合項目子フィールド移動済（2013－02／新元号対応）後の改修処理の見直し
                            bool EnableChange1 = false;
                            int checkLen1 = 0;
                            EnableChangeDataLen(parent, ref EnableChange1, ref checkLen1);
                            DateTimeItem check = children as DateTimeItem;
                            if (check != null && check.item.compositeMode != TimeCompositeMode.SourceData)
                            {
                                children = items[children.itemBase.comProperty.nextItemKey];
                                continue;
                            }
                            if (!EnableChange1)
                            {
                                //元データ長から計算した称呼と違う
                                return false;
                            }
                            return EnableChangeFormulaAndComItemDataLen(parent, et, expectParentId);
                        }
                        children = items[children.itemBase.comProperty.nextItemKey];
                    }
                }
                if (parent.IsDataSource(DataSource.Formula) && formulas.ContainsKey(parent.itemBase.formulaNo))
                {
                    List<LayoutItemBase> resultItems;
                    List<bool> isInputData = new List<bool>();
                    // For a formula parent, the result items are gathered together with flags
                    // saying whether each was referenced as input data. Both lists are filled
                    // together, so index i matches. The longest print length is found, measuring
                    // input data in SourceData mode and print data in PrintData mode; on ties the
                    // first result wins.
                    List<LayoutItemBase> fitem = GetItemFromFormula(formulas[parent.itemBase.formulaNo], out resultItems, isInputData);
                    LayoutItemBase maxItem = null;
                    int maxLen = 0;
                    bool checkItemExist = false;
                    for (int i = 0; i < resultItems.Count; i++)
                    {
                        if (resultItems[i].itemBase.id == item.itemBase.id)
                        {
                            checkItemExist = true;
                        }
                        int printLen = resultItems[i].GetChildPrintLen(!isInputData[i], isInputData[i] ? TimeCompositeMode.SourceData : TimeCompositeMode.PrintData, et);
                        if (printLen > maxLen)
                        {
                            maxLen = printLen;
                            maxItem = resultItems[i];
                        }
                    }
                    // The parent constrains the item only when the item is among the results and
                    // is itself the longest; then the parent's length check and a recursive check
                    // of the parent decide. If another result is longer, this parent is ignored.
                    if (checkItemExist)
                    {
                        LayoutItemBase maxChickItem = maxItem;
                        if (maxChickItem != null)
                        {
                            if (maxChickItem.itemBase.id == item.itemBase.id)
                            {
                                //手修正 ENH60003_1	TASK #35170: 複合項目子フィールド移動済（2013－02／新元号対応）後の改修処理の見直し
                                bool EnableChange2 = false;
                                int checkLen2 = 0;
                                EnableChangeDataLen(parent, ref EnableChange2, ref checkLen2);
                                if (!EnableChange2) return false;
                                return EnableChangeFormulaAndComItemDataLen(parent, et, expectParentId);
                            }
                        }
                    }
                }
            }
            // True when no dependent parent refused the change.
            return true;
        }

        /// <summary>
        /// Convenience overload that returns every item the formula references, discarding the
        /// result list and tracking no input flags.
        /// </summary>
        public List<LayoutItemBase> GetItemFromFormula(string formula)
        {
            List<LayoutItemBase> ret;
            return GetItemFromFormula(formula, out ret, null);
        }
        /// <summary>
        /// 出力桁数の計算用
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="resultItem"></param>
        /// <param name="isInputData"></param>
        /// <returns></returns>
        public List<LayoutItemBase> GetItemFromFormula(string formula, out List<LayoutItemBase> resultItem, List<bool> isInputData = null)
        {
            List<LayoutItemBase> retList = new List<LayoutItemBase>();
            resultItem = new List<LayoutItemBase>();

            // The formula is parsed with the preset group and number ring managers taken from the
            // owner chain and with this layout. When parsing yields null, both lists come back
            // empty.
            Formula f = Formula.FromFormulaString(formula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
            if (f != null)
            {
                // 左
                f.items.ForEach(item =>
                {
                    // Operands that reference an item's input or print data are added to retList
                    // when items resolves the key. Other operand kinds and unknown keys are
                    // ignored, and an item used several times appears several times.
                    if (item.leftType == FormulaItemLeftTypeEnum.ItemInputData
                        || item.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                    {
                        if (items[item.leftValue] != null)
                        {
                            retList.Add(items[item.leftValue]);
                        }
                    }
                    if (item.rightType == FormulaItemRightTypeEnum.ItemInputData
                        || item.rightType == FormulaItemRightTypeEnum.ItemPrintData)
                    {
                        if (items[item.rightValue] != null)
                        {
                            retList.Add(items[item.rightValue]);
                        }
                    }
                });
                // 真
                if (f.rstTrue != null)
                {
                    // The true and false results go into both lists, so resultItem holds at most
                    // two items. When isInputData is given, it gets true for an input-data result
                    // and false for a print-data result, added alongside resultItem so the indexes
                    // line up.
                    FormulaResult rstTrue = f.rstTrue;
                    if (rstTrue.type == FormulaResultTypeEnum.ItemInputData)
                    {
                        if (items[rstTrue.value] != null)
                        {
                            if (isInputData != null)
                            {
                                isInputData.Add(true);
                            }
                            resultItem.Add(items[rstTrue.value]);
                            retList.Add(items[rstTrue.value]);
                        }
                    }
                    if (rstTrue.type == FormulaResultTypeEnum.ItemPrintData)
                    {
                        if (items[rstTrue.value] != null)
                        {
                            if (isInputData != null)
                            {
                                isInputData.Add(false);
                            }
                            resultItem.Add(items[rstTrue.value]);
                            retList.Add(items[rstTrue.value]);
                        }
                    }
                }
                //  偽
                if (f.rstFalse != null)
                {
                    FormulaResult rstFalse = f.rstFalse;
                    if (rstFalse.type == FormulaResultTypeEnum.ItemInputData)
                    {
                        if (items[rstFalse.value] != null)
                        {
                            if (isInputData != null)
                            {
                                isInputData.Add(true);
                            }
                            resultItem.Add(items[rstFalse.value]);
                            retList.Add(items[rstFalse.value]);
                        }
                    }
                    if (rstFalse.type == FormulaResultTypeEnum.ItemPrintData)
                    {
                        if (items[rstFalse.value] != null)
                        {
                            if (isInputData != null)
                            {
                                isInputData.Add(false);
                            }
                            resultItem.Add(items[rstFalse.value]);
                            retList.Add(items[rstFalse.value]);
                        }
                    }
                }
            }
            return retList;
        }
        #endregion
    }
}
