/*
 * Shows a horizontal strip of digit glyphs and lets the user drag the edges of a highlighted
 * window over it, up to six positions wide. Once started, it runs that window as a multi-digit
 * counter in base roll that steps between a start value and an end value. SetRingProperty builds
 * the strip and clamps the window, and the mouse handlers move or resize it and raise
 * NumberRingChanged. StartRingNumber converts the start and end values to digit arrays and
 * launches a background loop, which marshals each Ring tick onto the UI thread. Ring rewrites the
 * window's characters in totalString and the Paint handler redraws everything from totalString,
 * ringStart and ringLength, which all these methods share.
 */
namespace neoXPartner
{
    using System;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    public class NumberRingControl : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Characters drawn one per position; SetNumberChar fills it with a repeating 1..9,0
        /// pattern, and the counter overwrites only the window's slice.
        /// </summary>
        private string totalString = "";
        private string ringString = "";
        private Font font;
        /// <summary>
        /// Measured pixel width of the whole of totalString; it decides between centering the strip
        /// and widening the picture box so it scrolls.
        /// </summary>
        private float strWidth;
        /// <summary>
        /// Horizontal step per character; painting, edge hit-testing and drag snapping all place
        /// position i at x + i * fontWidth.
        /// </summary>
        private float fontWidth;
        private float fontHeight;
        /// <summary>
        /// Top offset of the glyph row; the highlight, the edge markers and the hover bands are all
        /// laid out relative to it.
        /// </summary>
        private float y = 14;
        /// <summary>
        /// Left pixel offset of position 0, set when the strip is measured.
        /// </summary>
        private float x = 0;
        private int totalLength;
        /// <summary>
        /// The window covers indices ringStart to ringStart + ringLength - 1 of totalString.
        /// </summary>
        private int ringStart;
        private int ringLength;
        /// <summary>
        /// Stop flag polled by the tick loop; setting it true ends the running loop after its
        /// current sleep.
        /// </summary>
        private bool isEndT = false;
        private bool enableRelength = true;
        /// <summary>
        /// Milliseconds the tick loop sleeps between counter steps.
        /// </summary>
        private int ringInterval = 250;

        /// <summary>
        /// When true, the last position is drawn red and the window is kept off it.
        /// </summary>
        private bool cd = false;
        /// <summary>
        /// Base of each counter digit; 26 means the digits are rendered as the letters A to Z.
        /// </summary>
        private int roll;
        /// <summary>
        /// Amount added to, or taken from, the least significant digit on each tick.
        /// </summary>
        private int step = 1;
        private string startNumber = "0";
        private string endNumber = "0";
        /// <summary>
        /// Start and end values as digit arrays, least significant digit first; Ring wraps back to
        /// startRings once it passes endRings.
        /// </summary>
        private int[] startRings;
        private int[] endRings;
        /// <summary>
        /// When true, the mouse cannot move or resize the window.
        /// </summary>
        private bool isComNumberRing = false;
        // 오름/내림차순 여부 처리
        private bool asc = true;

        private string rulerFont = "Ms Gothic";
        private string numbFont = "Ms Gothic";

        /// <summary>
        /// Dragging state: isMoving is set on mouse down over an edge, p holds the previous mouse
        /// position to give the drag direction, and pos is the index of the edge being dragged.
        /// </summary>
        private bool isMoving = false;
        private Point p = new Point();
        private int pos = 0;
        /// <summary>
        /// Current counter digits, index 0 least significant, with one entry per window position.
        /// </summary>
        private int[] rings;
        /// <summary>
        /// True while the counter runs; every mouse handler returns early while it is set.
        /// </summary>
        private bool ringing = false;
        private System.ComponentModel.IContainer components = null;
        private PictureBox mainPictureBox;
        private Panel mainPanel;

        public NumberRingControl()
        {
            // Double buffering and full repaint on resize keep the per-glyph painting from
            // flickering.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            // The font must exist before SetNumberString measures text with it.
            font = new Font(numbFont, 28, FontStyle.Bold);

            mainPictureBox.Height = mainPanel.Height - 20;

            ResetUI(UIAPPSettingManager.Setting);
        }
        /// <summary>
        /// The window arguments are ref so the caller gets back the clamped values. Calling it also
        /// sets isEndT, which stops a running counter loop, and it must run before StartRingNumber
        /// so that roll, step and the bounds are set.
        /// </summary>
        public void SetRingProperty(int totalLen, ref int ringStart, ref int ringLength, bool isCD, int roll, int step, string startNumber, string endNumber, bool isComNumberRing, bool isAsc)
        {
            this.totalLength = totalLen;

            // A non-positive length leaves an empty strip, and SetNumberString is skipped because
            // it reads totalString[0].
            if (totalLen <= 0)
            {
                totalString = "";
            }
            else
            {
                SetNumberString(totalLen);
            }

            // A window that overruns the strip collapses to the last position; for example
            // totalLen 5, start 3, length 4 becomes start 4, length 1.
            if (ringStart + ringLength > totalLen)
            {
                ringStart = totalLen - 1;
                ringLength = 1;
            }

            cd = isCD;
            // With cd on, a window touching the last position gives it up: start 4, length 1 of 5
            // shifts to start 3; a window starting at 0 instead shrinks, so 0..2 of 3 becomes
            // length 2.
            if (cd)
            {
                if (totalLen > 1)
                {
                    if (ringStart + ringLength >= this.totalLength)
                    {
                        if (ringStart == 0)
                        {
                            ringLength = ringLength - 1;
                        }
                        else
                        {
                            ringStart = ringStart - 1;
                        }
                    }
                }
            }

            this.ringStart = ringStart;
            this.ringLength = ringLength;

            this.roll = roll;
            // A roll of zero or less falls back to base 10.
            if (this.roll <= 0)
                this.roll = 10;
            this.step = step;

            this.startNumber = startNumber;
            this.endNumber = endNumber;

            this.isComNumberRing = isComNumberRing;
            // 오름/내림차순 여부 처리
            this.asc = isAsc;

            this.isEndT = true;

            this.Refresh();
        }

        public void GetRingStartAndLength(ref int start, ref int length)
        {
            start = ringStart;
            length = ringLength;
        }

        public void SetRingInterval(int interval)
        {
            this.ringInterval = interval;
        }

        /// <summary>
        /// Lays out the strip: it fills totalString, measures it with a window Graphics, then
        /// either centers it or widens the picture box so the panel scrolls.
        /// </summary>
        private void SetNumberString(int value)
        {
            SetNumberChar(value);

            Graphics g = Graphics.FromHwnd(Handle);

            char ch = totalString[0];

            strWidth = g.MeasureString(totalString, font).Width;

            // Average glyph width minus one pixel; for example 230 pixels over 10 characters gives
            // 22.
            fontWidth = strWidth / (totalString.Length) - 1;
            fontHeight = g.MeasureString(ch.ToString(), font).Height + y;

            mainPictureBox.Width = mainPanel.Width - 1;

            // If the text fits it is centered; with a 315-pixel box and 230 pixels of text, x =
            // 42.5.
            if (strWidth <= mainPictureBox.Width)
            {
                x = (mainPictureBox.Width - strWidth) / 2;
            }
            else
            {
                // Otherwise the box grows to the text width plus 18 so the auto-scrolling panel
                // can reveal it, and the text starts 8 pixels in.
                mainPictureBox.Width = (int)strWidth + 18;
                x = 8;
            }
            // The view is scrolled back to the left after each relayout.
            mainPanel.HorizontalScroll.Value = 0;
        }
        /// <summary>
        /// Builds the default strip from i % 10 for i = 1..value; for example 12 gives
        /// "123456789012".
        /// </summary>
        private void SetNumberChar(int value)
        {
            StringBuilder builder = new StringBuilder();

            for(int i = 1; i <= value; i++)
            {
                int n = i % 10;
                builder.Append(n);
            }
            totalString = builder.ToString();
        }
        /// <summary>
        /// Raised after a mouse drag changes ringStart or ringLength, or after a zero length is
        /// forced back to 1.
        /// </summary>
        public event EventHandler NumberRingChanged;

        /// <summary>
        /// Has two modes. While dragging an edge it snaps that edge to the nearest character
        /// boundary, growing, shrinking or sliding the window. Otherwise it hit-tests the mouse
        /// against both edges to choose the cursor and the edge that a press will grab.
        /// </summary>
        private void mainPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (ringing)
                return;
            bool isChange = false;
            int oldStart = ringStart;
            int oldLength = ringLength;

            if (isMoving && enableRelength && !isComNumberRing)
            {
                float start = x;
                // Rejects moves past the limits: pushing the right edge outward when the window
                // already reaches the end, pulling either edge inward on a one-wide window, and
                // pushing the left edge outward at index 0.
                if (!((ringStart + ringLength < totalLength || pos != ringStart + ringLength || p.X > e.X)
                    && (ringLength > 1 || ((pos != ringStart || p.X > e.X) && (pos != ringStart + ringLength || p.X < e.X)))
                    && (ringStart > 0 || pos != ringStart || p.X < e.X)))
                {
                    return;
                }

                // At the six-wide cap, dragging the right edge rightward slides the whole window
                // instead of growing it.
                if (ringLength >= 6 && pos == ringStart + ringLength && p.X <= e.X)
                {
                    if (cd && ringStart + ringLength >= totalLength - 1)
                        return;
                    int i = ringStart + ringLength;

                    // Snapping compares the mouse with the next and current boundaries; with x =
                    // 10, fontWidth 20 and i = 8 those are 190 and 170, so a mouse at 181 (9 away
                    // versus 11) advances one position.
                    if (Math.Abs(start + (i + 1) * fontWidth - e.X) < Math.Abs(start + i * fontWidth - e.X))
                    {
                        ringStart++;

                        isChange = true;
                    }

                    pos = ringStart + ringLength;

                    // This local x is the edge's pixel position and hides the field; this.x is the
                    // strip offset.
                    int x = (int)(this.x + fontWidth * pos);

                    // Once the edge passes 16 character widths from the visible left, the panel
                    // scrolls to bring it to the right side. The 200 ms sleep runs on the UI
                    // thread and paces repeated scrolling.
                    if (x + mainPanel.AutoScrollPosition.X > (int)(this.x + fontWidth * 16))
                    {
                        mainPanel.AutoScrollPosition = new Point(x - mainPanel.Width + 3, 0);

                        mainPictureBox.Refresh();

                        Thread.Sleep(200);
                    }
                }
                else if (ringLength >= 6 && pos == ringStart && p.X >= e.X && ringStart > 0)
                {
                    int i = ringStart;

                    if (Math.Abs(start + (i - 1) * fontWidth - e.X) < Math.Abs(start + i * fontWidth - e.X))
                    {
                        ringStart--;

                        isChange = true;
                    }

                    pos = ringStart;

                    int x = (int)(this.x + fontWidth * pos);

                    if (x + mainPanel.AutoScrollPosition.X < 0)
                    {
                        mainPanel.AutoScrollPosition = new Point(x, 0);

                        mainPictureBox.Refresh();

                        Thread.Sleep(200);
                    }
                }
                else if (pos == ringStart)
                {
                    int i = ringStart;

                    if (Math.Abs(start + (i - 1) * fontWidth - e.X) < Math.Abs(start + i * fontWidth - e.X))
                    {
                        // Growing past six is refused; returning here also leaves p unchanged.
                        if (ringLength >= 6)
                            return;
                        ringLength++;
                        ringStart--;

                        isChange = true;

                        pos = ringStart;

                        int x = (int)(this.x + fontWidth * pos);

                        if (x + mainPanel.AutoScrollPosition.X < 0)
                        {
                            mainPanel.AutoScrollPosition = new Point(x, 0);

                            mainPictureBox.Refresh();

                            Thread.Sleep(200);
                        }
                    }

                    if (Math.Abs(start + (i + 1) * fontWidth - e.X) < Math.Abs(start + i * fontWidth - e.X))
                    {
                        ringLength--;
                        ringStart++;

                        isChange = true;
                    }

                    pos = ringStart;
                }
                else if (pos == ringStart + ringLength)
                {
                    int i = ringStart + ringLength;
                    if (Math.Abs(start + (i - 1) * fontWidth - e.X) < Math.Abs(start + i * fontWidth - e.X))
                    {
                        ringLength--;

                        isChange = true;
                    }

                    if (Math.Abs(start + (i + 1) * fontWidth - e.X) < Math.Abs(start + i * fontWidth - e.X))
                    {
                        if (cd && ringStart + ringLength >= totalLength - 1)
                        {
                            return;
                        }
                        if (ringLength >= 6)
                            return;
                        ringLength++;

                        isChange = true;

                        int x = (int)(this.x + fontWidth * ringStart);

                        if (x + mainPanel.AutoScrollPosition.X > (int)(this.x + fontWidth * 16))
                        {
                            mainPanel.AutoScrollPosition = new Point(x - mainPanel.Width + 3, 0);

                            mainPictureBox.Refresh();

                            Thread.Sleep(200);
                        }
                    }

                    pos = ringStart + ringLength;
                }

                // Records this position so the next move's direction is measured from here.
                p.X = e.X;
                p.Y = e.Y;
            }
            else
            {
                // Hover mode: it computes the pixel positions of the left edge (first) and the
                // right edge (second).
                float first = 0;
                float second = 0;

                float start = x;
                for (int i = 0; i < totalLength; i++)
                {
                    if (i == ringStart)
                    {
                        first = start;
                    }
                    if (i == ringStart + ringLength)
                    {
                        second = start;
                    }
                    // When the window reaches the end there is no index ringStart + ringLength, so
                    // second is taken as the right side of the last glyph.
                    if (ringStart + ringLength == totalLength)
                    {
                        second = start + fontWidth;
                    }
                    start += fontWidth;
                }
                // Each edge is hot within 5 pixels horizontally. The left band reaches higher and
                // the right band lower, matching the up marker drawn at the left edge's top and
                // the down marker at the right edge's bottom.
                if (e.X > first - 5 && e.X < first + 5 && e.Y > y - 19 && e.Y < fontHeight - y + 10)
                {
                    Cursor = Cursors.SizeWE;
                    pos = ringStart;
                }
                else if (e.X > second - 5 && e.X < second + 5 && e.Y > y - 4 && e.Y < fontHeight - y + 24)
                {
                    Cursor = Cursors.SizeWE;
                    pos = ringStart + ringLength;
                }
                else
                {
                    Cursor = Cursors.Arrow;
                }
            }
            // A drag that leaves zero length is corrected to one and reported as a change.
            if (ringLength <= 0)
            {
                ringLength = 1;
                isChange = true;
            }
            mainPictureBox.Refresh();

            if (isChange)
            {
                NumberRingChanged?.Invoke(this, new EventArgs());
            }
        }
        /// <summary>
        /// A drag can only begin where the hover pass has already set the resize cursor and chosen
        /// pos.
        /// </summary>
        private void mainPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (ringing)
                return;
            if (this.Cursor == Cursors.SizeWE)
            {
                isMoving = true;
                p.X = e.X;
                p.Y = e.Y;
            }
        }
        private void mainPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (ringing)
                return;
            if (isMoving)
            {
                isMoving = false;
            }
        }

        /// <summary>
        /// Background tick loop. Invoke runs Ring on the UI thread and blocks until it finishes,
        /// and isEndT is checked again inside because a stop can arrive between the loop test and
        /// the call. The two exceptions, raised once the control is disposed or has no handle, end
        /// the loop.
        /// </summary>
        private void RingT()
        {
            isEndT = false;

            while (!isEndT)
            {
                try
                {
                    Invoke(new MethodInvoker(() => { if (!isEndT) Ring(); }));
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (InvalidOperationException)
                {
                    break;
                }
                Thread.Sleep(ringInterval);
            }
        }

        /// <summary>
        /// Advances the counter one step with carry or borrow in base roll, wraps to the start
        /// value once it passes the end value, and writes the digits into the window's slice of
        /// totalString.
        /// </summary>
        private void Ring()
        {
            // 오름/내림차순 여부 처리
            if (asc)
            {
                // Ascending carry: in base 10, [9,4] (49) plus 1 becomes [10,4], then carries to
                // [0,5] (50); an overflow of the top digit is dropped, so [9,9] becomes [0,0].
                rings[0] += step;
                if (rings.Length > 1)
                {
                    for (int i = 1; i < rings.Length; i++)
                    {
                        if (rings[i - 1] >= roll)
                        {
                            rings[i] += rings[i - 1] / roll;
                            rings[i - 1] %= roll;
                        }
                        if (rings[rings.Length - 1] >= roll)
                        {
                            rings[rings.Length - 1] %= roll;
                        }
                    }
                }
                else
                {
                    if (rings[0] >= roll)
                    {
                        rings[0] %= roll;
                    }
                }
                // Compares with the end value from the most significant digit down; with end [0,5]
                // (50), the value [1,5] (51) resets to startRings, while a value equal to the end
                // is kept.
                for (int i = endRings.Length - 1; i >= 0; i--)
                {
                    if (rings[i] > endRings[i])
                    {
                        Array.Copy(startRings, rings, rings.Length);
                        break;
                    }
                    else if (rings[i] < endRings[i])
                    {
                        break;
                    }
                }
            }
            else
            {
                // Descending borrow: [0,5] minus 1 gives [-1,5]. Because C# division truncates, -1
                // / 10 is 0, so the next digit takes -1 and becomes 4, and the low digit becomes
                // 10 + (-1 % 10) = 9, giving 49.
                rings[0] -= step;
                if (rings.Length > 1)
                {
                    for (int i = 1; i < rings.Length; i++)
                    {
                        if (rings[i - 1] < 0)
                        {
                            rings[i] += rings[i - 1] / roll - 1;
                            rings[i - 1] = roll + rings[i - 1] % roll;
                        }
                        if (rings[rings.Length - 1] < 0)
                        {
                            rings[rings.Length - 1] = roll + rings[rings.Length - 1] % roll;
                        }
                    }
                }
                else
                {
                    if (rings[0] < 0)
                    {
                        // With a single digit, roll 10 and a value of -3, this gives (10 + -3) %
                        // 10 = 7.
                        rings[0] = (roll + rings[0] % roll) % roll;
                    }
                }
                // In descending mode, going below the end value resets to the start value.
                for (int i = endRings.Length - 1; i >= 0; i--)
                {
                    if (rings[i] < endRings[i])
                    {
                        Array.Copy(startRings, rings, rings.Length);
                        break;
                    }
                    else if (rings[i] > endRings[i])
                    {
                        break;
                    }
                }
            }

            // Renders the most significant digit first. Below roll 26, digits 0 to 9 print as
            // numerals and higher digits as letters, since digit + 55 maps 10 to 'A' and 11 to
            // 'B'. With roll 26, every digit maps through + 65, so 0 is 'A'.
            StringBuilder builder = new StringBuilder();

            for (int i = rings.Length - 1; i >= 0; i--)
            {
                if (rings[i] < 10 && roll != 26)
                {
                    builder.Append(rings[i]);
                }
                else if (roll != 26)
                {
                    char ch = Convert.ToChar(rings[i] + 55);
                    builder.Append(ch);
                }
                else
                {
                    char ch = Convert.ToChar(rings[i] + 65);
                    builder.Append(ch);
                }
            }

            ringString = builder.ToString();

            // ringString has exactly ringLength characters because rings was sized to the window,
            // so each window position gets one character.
            for (int i = 0; i < ringLength; i++)
            {
                totalString = totalString.Remove(ringStart + i, 1);
                totalString = totalString.Insert(ringStart + i, ringString[i].ToString());
            }

            mainPictureBox.Refresh();
        }

        /// <summary>
        /// Prepares the start and end digit arrays, shows the start value in the window and
        /// launches the tick thread. It relies on SetRingProperty having set roll, step, the bounds
        /// and a valid window.
        /// </summary>
        public void StartRingNumber()
        {
            StringBuilder builder = new StringBuilder();

            // The candidate start is the lowest value in ascending order (all 'A' or all '0') and
            // the highest in descending order.
            if (roll == 26)
            {
                for (int i = 0; i < ringLength; i++)
                {
                    // 오름/내림차순 여부 처리
                    if (asc)
                    {
                        builder.Append("A");
                    }
                    else
                    {
                        builder.Append("Z");
                    }
                }
            }
            else
            {
                for (int i = 0; i < ringLength; i++)
                {
                    // 오름/내림차순 여부 처리
                    if (asc)
                    {
                        builder.Append("0");
                    }
                    else
                    {
                        // The highest digit of a base above 10 is a letter: roll + 54, so base 16
                        // gives 'F', which is digit 15 + 55.
                        if (roll > 10)
                        {
                            char ch = Convert.ToChar(roll + 54);
                            builder.Append(ch);
                        }
                        else
                        {
                            builder.Append(roll - 1);
                        }
                    }
                }
            }

            ringString = builder.ToString();

            // 오름/내림차순 여부 처리

            bool? contains = asc ? NumberRing.IsInRange(ringString, startNumber, endNumber, roll) : NumberRing.IsInRange(ringString, endNumber, startNumber, roll);
            // When the range check returns false, startNumber left-padded to the window width is
            // used instead; for example width 4 and "25" give "0025". In descending mode the
            // bounds are passed in swapped order.
            if (contains == false)
            {
                if (roll == 26)
                {
                    ringString = startNumber.Length < ringLength ? new string('A', ringLength - startNumber.Length) + startNumber : startNumber;
                }
                else
                {
                    ringString = startNumber.Length < ringLength ? new string('0', ringLength - startNumber.Length) + startNumber : startNumber;
                }
            }

            for (int i = 0; i < ringLength; i++)
            {
                totalString = totalString.Remove(ringStart + i, 1);
                totalString = totalString.Insert(ringStart + i, ringString[i].ToString());
            }

            rings = new int[ringLength];

            // 오름/내림차순 여부 처리

            contains = asc ? NumberRing.IsInRange(ringString, startNumber, endNumber, roll) : NumberRing.IsInRange(ringString, endNumber, startNumber, roll);
            // A null range result leaves the digits at zero, as new int arrays are zero-filled, or
            // sets them all to roll - 1 in descending mode. Otherwise the characters are parsed in
            // reverse, so the last character becomes the least significant digit.
            if (contains == null)
            {
                rings.Initialize();
                if (!asc)
                {
                    for (int i = 0; i < rings.Length; i++)
                    {
                        rings[i] = roll - 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < ringLength; i++)
                {
                    // A letter maps to its code minus 55 ('C' becomes 12); with roll 26 a further
                    // 10 is taken off, so 'C' becomes 2.
                    rings[ringLength - 1 - i] = (ringString[i] >= 'A') ? Convert.ToInt32(ringString[i]) - 55 : Int32.Parse(ringString[i].ToString());
                    if (roll == 26)
                    {
                        rings[ringLength - 1 - i] -= 10;
                    }
                }
            }
            // A snapshot of the start digits that Ring copies back on wraparound.
            startRings = new int[ringLength];
            Array.Copy(rings, startRings, ringLength);

            // The end value is built the same way with the directions swapped: the highest value
            // when ascending, the lowest when descending.
            endRings = new int[ringLength];
            builder = new StringBuilder();
            if (roll == 26)
            {
                for (int i = 0; i < ringLength; i++)
                {
                    // 오름/내림차순 여부 처리
                    if (!asc)
                    {
                        builder.Append("A");
                    }
                    else
                    {
                        builder.Append("Z");
                    }
                }
            }
            else
            {
                for (int i = 0; i < ringLength; i++)
                {
                    // 오름/내림차순 여부 처리
                    if (!asc)
                    {
                        builder.Append("0");
                    }
                    else
                    {
                        if (roll > 10)
                        {
                            char ch = Convert.ToChar(roll + 54);
                            builder.Append(ch);
                        }
                        else
                        {
                            builder.Append(roll - 1);
                        }
                    }
                }
            }

            ringString = builder.ToString();

            // 오름/내림차순 여부 처리
            contains = asc ? NumberRing.IsInRange(ringString, startNumber, endNumber, roll) : NumberRing.IsInRange(ringString, endNumber, startNumber, roll);
            if (contains == false)
            {
                if (roll == 26)
                {
                    ringString = endNumber.Length < ringLength ? new string('A', ringLength - endNumber.Length) + endNumber : endNumber;
                }
                else
                {
                    ringString = endNumber.Length < ringLength ? new string('0', ringLength - endNumber.Length) + endNumber : endNumber;
                }
            }

            // 오름/내림차순 여부 처리
            contains = asc ? NumberRing.IsInRange(ringString, startNumber, endNumber, roll) : NumberRing.IsInRange(ringString, endNumber, startNumber, roll);
            if (contains == null)
            {
                endRings.Initialize();
                if (asc)
                {
                    for (int i = 0; i < endRings.Length; i++)
                    {
                        endRings[i] = roll - 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < ringLength; i++)
                {
                    endRings[ringLength - 1 - i] = (ringString[i] >= 'A') ? Convert.ToInt32(ringString[i]) - 55 : Int32.Parse(ringString[i].ToString());
                    if (roll == 26)
                    {
                        endRings[ringLength - 1 - i] -= 10;
                    }
                }
            }
            
            // A background thread does not keep the process alive; ringing then blocks mouse
            // editing while the counter runs.
            Thread thread = new Thread(new ThreadStart(RingT));
            thread.IsBackground = true;
            thread.Start();
            mainPictureBox.Refresh();
            ringing = true;
        }
        /// <summary>
        /// Stops the loop through isEndT, which takes effect after its current sleep, and restores
        /// the default 1..9,0 strip in place of the counter digits.
        /// </summary>
        public void StopRingNumber()
        {
            ringing = false;
            isEndT = true;
            SetNumberChar(totalLength);
            mainPictureBox.Refresh();
        }

        /// <summary>
        /// Draws the window highlight, the edge bars, the up and down markers and one glyph image
        /// per position. With x = 10, fontWidth 20, start 2 and length 3, the highlight spans 50 to
        /// 110.
        /// </summary>
        private void mainPictureBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // A negative start or an empty strip or window skips painting entirely.
            if (totalLength > 0 && ringStart >= 0 && ringLength > 0)
            {
                float first = 0;
                float second = 0;

                float start = x;

                for (int i = 0; i < totalLength; i++)
                {
                    if (i == ringStart)
                    {
                        first = start;
                    }
                    if (i == ringStart + ringLength - 1)
                    {
                        second = start + fontWidth;
                    }
                    if (ringStart == totalLength - 1)
                    {
                        second = start + fontWidth;
                    }
                    start += fontWidth;
                }

                Image img = NumberImages.GetInstance().GetBlueBackground();

                g.DrawImage(img, new RectangleF(first, y - 3, second - first, fontHeight - y + 4), new RectangleF(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);

                Image img2 = NumberImages.GetInstance().GetRegion();
                
                g.DrawImage(img2, new RectangleF(first - 2, y - 4, img2.Width, fontHeight - y + 7), new RectangleF(0, 0, img2.Width, img2.Height), GraphicsUnit.Pixel);
                g.DrawImage(img2, new RectangleF(second - 1, y - 4, img2.Width, fontHeight - y + 7), new RectangleF(0, 0, img2.Width, img2.Height), GraphicsUnit.Pixel);

                Image img3 = NumberImages.GetInstance().GetUp();
                Image img4 = NumberImages.GetInstance().GetDown();

                g.DrawImage(img3, new RectangleF(first - 9, y - 17, img3.Width, img3.Height), new RectangleF(0, 0, img3.Width, img3.Height), GraphicsUnit.Pixel);
                g.DrawImage(img4, new RectangleF(second - 8, fontHeight - y + 10, img4.Width, img4.Height), new RectangleF(0, 0, img4.Width, img4.Height), GraphicsUnit.Pixel);

                start = x;

                for (int i = 0; i < totalLength; i++)
                {
                    char ch = totalString[i];
                    
                    Brush brush = Brushes.Blue;
                    
                    if (i >= ringStart && i < ringStart + ringLength)
                    {
                        brush = Brushes.Green;
                    }
                    // A reserved last position turns red, and this overrides the green of the
                    // window.
                    if (i == totalLength - 1)
                    {
                        if (cd)
                        {
                            brush = Brushes.Red;
                        }
                    }
                    Image image = null;

                    if(brush == Brushes.Green)
                    {
                        image = NumberImages.GetInstance().GetNumberImage(ch, NumberColor.Green);
                    }
                    if(brush == Brushes.Blue)
                    {
                        image = NumberImages.GetInstance().GetNumberImage(ch, NumberColor.Blue);
                    }
                    if(brush == Brushes.Red)
                    {
                        image = NumberImages.GetInstance().GetNumberImage(ch, NumberColor.Red);
                    }

                    if (image != null)
                    {
                        // Each glyph is redrawn onto a fresh bitmap whose white is made
                        // transparent, so the highlight shows through; the bitmap is disposed
                        // after every glyph.
                        Bitmap bm2 = new Bitmap(image.Width, image.Height);
                        Graphics g2 = Graphics.FromImage(bm2);
                        g2.DrawImage(image,0,0);
                        g2.Dispose();
                        bm2.MakeTransparent(Color.White);
                        g.DrawImage(bm2, new PointF(start, y));
                        bm2.Dispose();
                    }
                    start += fontWidth;
                }
            }
        }

        private void mainPanel_Resize(object sender, EventArgs e)
        {
            // Keeps the picture box 20 pixels shorter than the panel whenever the panel resizes.
            mainPictureBox.Height = mainPanel.Height - 20;
        }

        /// <summary>
        /// A disabled control greys both surfaces; enabling it restores the control's own back
        /// color.
        /// </summary>
        private void NumberRingControl_EnabledChanged(object sender, EventArgs e)
        {
            mainPictureBox.Enabled = Enabled;

            if (Enabled)
            {
                mainPictureBox.BackColor = BackColor;
                mainPanel.BackColor = BackColor;
            }
            else
            {
                mainPictureBox.BackColor = Color.Gainsboro;
                mainPanel.BackColor = Color.Gainsboro;
            }
        }

        private void NumberRingControl_Load(object sender, EventArgs e)
        {

        }

        internal void SetScroll()
        {
        }

        /// <summary>
        /// Passing false stops mouse drags from moving or resizing the window, while hover
        /// hit-testing still runs.
        /// </summary>
        public void SetEnableRelength(bool p)
        {
            enableRelength = p;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Setting isEndT first lets a running tick loop exit instead of invoking onto a
            // disposed control.
            isEndT = true;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainPictureBox = new System.Windows.Forms.PictureBox();
            this.mainPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.mainPictureBox)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // mainPictureBox
            //
            this.mainPictureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(250)))), ((int)(((byte)(245)))));
            this.mainPictureBox.Location = new System.Drawing.Point(0, 0);
            this.mainPictureBox.Name = "mainPictureBox";
            this.mainPictureBox.Size = new System.Drawing.Size(316, 80);
            this.mainPictureBox.TabIndex = 0;
            this.mainPictureBox.TabStop = false;
            this.mainPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.mainPictureBox_Paint);
            this.mainPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mainPictureBox_MouseDown);
            this.mainPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mainPictureBox_MouseMove);
            this.mainPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mainPictureBox_MouseUp);
            //
            // mainPanel
            //
            this.mainPanel.AutoScroll = true;
            this.mainPanel.Controls.Add(this.mainPictureBox);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(316, 115);
            this.mainPanel.TabIndex = 1;
            this.mainPanel.Resize += new System.EventHandler(this.mainPanel_Resize);
            //
            // NumberRingControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "NumberRingControl";
            this.Size = new System.Drawing.Size(316, 115);
            this.Load += new System.EventHandler(this.NumberRingControl_Load);
            this.EnabledChanged += new System.EventHandler(this.NumberRingControl_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.mainPictureBox)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// Applies the setting's colors to the control and the picture box, and its control and
        /// font styling to the panel and the control; the constructor calls it once.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;

            mainPictureBox.BackColor = setting.backColor;

            setting.SetControls(mainPanel);
            setting.SetFont(this);
        }
    }
}
