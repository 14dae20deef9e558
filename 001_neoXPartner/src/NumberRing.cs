/*
 * Advances a counter embedded in a text according to the page index. GetNumberRingText cuts out
 * the segment given by the ring's start and length, picks a base and passes the segment to
 * GetNumberRing. With no start or end bound, GetNumberRingEx adds the whole jump at once with
 * wrap-around. Otherwise JumpOne steps one unit at a time, and IsInRange decides when to reset the
 * value to startNumber. Values are held as digit arrays with the least significant digit first,
 * and each output digit keeps the case of the character it replaces.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace neoXPartner
{
    public class NumberRing
    {
		/// <summary>
		/// Returns null when no test can be made (v shorter than either bound, a bound with
		/// characters outside the base, or start not below end); otherwise returns whether v lies
		/// in the inclusive range. Base 26 accepts letters only; bases up to 10 accept digits below
		/// the base; larger bases accept digits and capitals up to the char roll+54, so 16 allows A
		/// to F. Strings shorter than 6 are left-padded with 'A' or '0' before string.Compare: with
		/// base 10, v 42, start 10 and end 99 become 000042, 000010 and 000099, giving true.
		/// </summary>
		public static bool? IsInRange(string v, string start, string end, int roll)
		{
			if (v.Length < start.Length || v.Length < end.Length)
				return null;
			
			if (roll == 26)
			{
				if (Regex.IsMatch(start + end, @"[^A-Za-z]+"))
					return null;
				if (v.Length < 6)
				{
					v = (new string('A', 6 - v.Length)) + v;
				}
				if (start.Length < 6)
				{
					start = (new string('A', 6 - start.Length)) + start;
				}
				if (end.Length < 6)
				{
					end = (new string('A', 6 - end.Length)) + end;
				}
			}
			else
			{
				if (roll <= 10)
				{
					if (Regex.IsMatch(start + end, string.Format(@"[^0-{0}]+", roll - 1)))
						return null;
				}
				else
				{
					if (Regex.IsMatch(start + end, string.Format(@"[^0-9A-{0}]+", Convert.ToChar(roll + 54))))
						return null;
				}
				if (v.Length < 6)
				{
					v = (new string('0', 6 - v.Length)) + v;
				}
				if (start.Length < 6)
				{
					start = (new string('0', 6 - start.Length)) + start;
				}
				if (end.Length < 6)
				{
					end = (new string('0', 6 - end.Length)) + end;
				}				
			}
			
			if (string.Compare(start, end) >= 0)
				return null;
			
			if (string.Compare(v, start) >= 0 && string.Compare(v, end) <= 0)
				return true;
			else
				return false;
		}

        /// <summary>
        /// Returns orgText with its ring segment advanced for pageIndex, or orgText unchanged when
        /// the segment cannot be cut or is not a plain alphanumeric run. Positions are counted with
        /// et.GetLength and et.SubString, so AB0099XY with start 2 and length 4 splits into head
        /// AB, segment 0099 and tail XY.
        /// </summary>
        public static string GetNumberRingText(string orgText, int pageIndex, INumberRing ir)
		{
            string sResult = orgText;
            EncodeTransfer et = DataCenter.GetET();
            int numorgText = et.GetLength(orgText);
            string numberRingData = "";
            string headText = "";		// this string contains chars that are before  numberRing 
			string tailText = "";		// this string contains chars that are afte  numberRing 
			#region "###get start position###"
			// Text long enough for the whole segment yields exactly length units. Shorter text is
			// accepted only when start is 0 or less; the segment then runs to the end of the text
			// and the tail is empty.
			if (numorgText >= ir.numberRing.start + ir.numberRing.length)
			{
				string headTextTmp = et.SubString(orgText, ir.numberRing.start);
				numberRingData = orgText.Substring(headTextTmp.Length);
				headText = headTextTmp;

				headTextTmp = et.SubString(orgText, ir.numberRing.start + ir.numberRing.length);
				tailText = orgText.Substring(headTextTmp.Length);

				numberRingData = et.SubString(numberRingData, (int)ir.numberRing.length);
			}			
			else if(numorgText >= ir.numberRing.start && ir.numberRing.start <= 0)
			{
				string headTextTmp = et.SubString(orgText, ir.numberRing.start);
				numberRingData = orgText.Substring(headTextTmp.Length);
				headText = headTextTmp;
				numberRingData = numberRingData.Substring(0, Math.Min(numberRingData.Length, numorgText - ir.numberRing.start));
			}
			else
			{
				return sResult;
			}		
			#endregion "###get start position###"
			
            if (numberRingData == "")
                return sResult;

            if (et.GetLength(numberRingData) != numberRingData.Length)	// two byte chars are not allowed at scroll.
                return sResult;

            // Only letters and digits may appear; anything else leaves the text unchanged.
            if (!Regex.IsMatch(numberRingData, @"[^\da-zA-Z]+"))
            {
                // A scroll of 0 picks the base from the content: 10 if all digits, otherwise 16 if
                // all hex digits; any other content keeps 0 and the segment goes back unchanged. A
                // scroll of 1 means base 26 and refuses any digit. Values 2 to 16 are used as
                // given, and larger values change nothing.
                int roll = ir.numberRing.scroll;
                if (roll == 0)
                {
                    if (!Regex.IsMatch(numberRingData, @"[^\d]+"))
                    {
                        roll = 10;
                    }
                    else if (!Regex.IsMatch(numberRingData, @"[^\da-fA-F]+"))
                    {
                        roll = 16;
                    }
                }

                if (roll == 1)
                {
                    if (Regex.IsMatch(numberRingData, @"[\d]+"))
                    {
                        return sResult;
                    }
                    numberRingData = GetNumberRing(numberRingData, pageIndex, 26, ir);
                }
                if (roll > 1 && roll <= 16)
                {
                    numberRingData = GetNumberRing(numberRingData, pageIndex, roll, ir);
                }
            }
            else
            {
                return sResult;
            }
            sResult = headText + numberRingData + tailText;
            return sResult;
        }
        

        /// <summary>
        /// If both bounds are 0, or either is null or empty, the ring is unbounded and
        /// GetNumberRingEx does the work. Otherwise a value outside the range is first reset to
        /// startNumber, left-padded to the segment length, while a null from IsInRange leaves the
        /// value alone. A decrementing ring tests the range with endNumber as the lower bound.
        /// </summary>
        static string GetNumberRing(string data, int pageIndex, int roll, INumberRing ir)
		{
            string	sResult = data;
 
	        if((ir.numberRing.startNumber == "0"
        	  && ir.numberRing.endNumber == "0")
	          || ir.numberRing.startNumber == null
        	  || ir.numberRing.endNumber == null
			  || ir.numberRing.startNumber == ""
			  || ir.numberRing.endNumber == "")
			{
				sResult = GetNumberRingEx(data, pageIndex, roll, ir);
			}
			else
			{
                if (ir.numberRing.type == NumberRingType.Inc)
                {
                    bool? b = IsInRange(sResult, ir.numberRing.startNumber, ir.numberRing.endNumber, roll);
                    if (b == false)
                    {
                        char c = roll == 26 ? 'A' : '0';
                        sResult = ir.numberRing.startNumber.Length < data.Length ?
                            new string(c, data.Length - ir.numberRing.startNumber.Length) + ir.numberRing.startNumber :
                            ir.numberRing.startNumber;
                    }
                }
                else
                {
                    bool? b = IsInRange(sResult, ir.numberRing.endNumber, ir.numberRing.startNumber, roll);
                    if(b == false)
                    {
                        char c = roll == 26 ? 'A' : '0';
                        sResult = ir.numberRing.startNumber.Length < data.Length ?
                            new string(c, data.Length - ir.numberRing.startNumber.Length) + ir.numberRing.startNumber :
                            ir.numberRing.startNumber;
                    }
                }

                // Integer division changes the value once every pages pages, by step: page 7 with
                // pages 3 and step 2 gives (6/3)*2 = 4 jumps, and page 1 gives none. A pages value
                // of 0 throws DivideByZeroException.
                int jumpCount = ((pageIndex - 1) / ir.numberRing.pages) * ir.numberRing.step;
				DateTime dt0 = DateTime.Now;

				// A value shorter than the ring length is padded with 'A' or '0' so carries have
				// room, then stepped, then stripped of leading padding characters, keeping at
				// least one: 5 with length 3 becomes 005, four steps give 009, and the result is
				// 9.
				if (sResult.Length < ir.numberRing.length)
				{
					char keyC = roll == 26 ? 'A' : '0';
					sResult = new string(keyC, ir.numberRing.length - sResult.Length) + sResult;
					for (int m = 0; m < jumpCount; m++)
					{
						sResult = JumpOne(sResult, roll, ir);
					}
					string s0 = "";
					for (int n = 0; n < sResult.Length; n++)
					{
						if (sResult[n] != keyC)
						{
							s0 = sResult.Substring(n);
							break;
						}
					}
					if (s0 == "")
					{
						s0 = keyC.ToString();
					}
					sResult = s0;
				}
				else
				{
					for (int m = 0; m < jumpCount; m++)
					{
						sResult = JumpOne(sResult, roll, ir);
					}
				}
			}

            return sResult;
        }

		/// <summary>
		/// Steps the unbounded ring. The reversed string is parsed into digits with index 0 least
		/// significant: in base 26 letters of either case become 0 to 25, otherwise 0 to 9, a to f
		/// and A to F become 0 to 15. Any other character returns data unchanged.
		/// </summary>
		static string GetNumberRingEx(string data, int pageIndex, int roll, INumberRing ir)
		{
			string	sResult = data;
			
	        StringBuilder strbldr = new StringBuilder();
            for (int m = data.Length - 1; m >= 0; m--)
            {
                strbldr.Append(data[m]);
            }
            sResult = strbldr.ToString();
    
            int[] rings0 = new int[sResult.Length];

			#region "#initialize rings0 on different rolls"
			if(roll == 26)
			{
				for (int m = sResult.Length - 1; m >= 0; m--)
				{
					char ch = sResult[m];
					if (ch >= 'a' && ch <= 'z')
					{
						rings0[m] = Convert.ToInt16(ch) - Convert.ToInt16('a');
					}
					else if (ch >= 'A' && ch <= 'Z')
					{
						rings0[m] = Convert.ToInt16(ch) - Convert.ToInt16('A');
					}
					else
						return data;
				}
			}
			else
			{
				for (int m = sResult.Length - 1; m >= 0; m--)
				{
					char ch = sResult[m];
					if (ch >= '0' && ch <= '9')
					{
						rings0[m] = int.Parse(ch.ToString());
					}
					else if (ch >= 'a' && ch <= 'f')
					{
						rings0[m] = Convert.ToInt16(ch) - Convert.ToInt16('a') + 10;
					}
					else if (ch >= 'A' && ch <= 'F')
					{
						rings0[m] = Convert.ToInt16(ch) - Convert.ToInt16('A') + 10;
					}
					else
						return data;
				}
			}
			#endregion "#initialize rings0 on different rolls"
			
			int jumpCount = ((pageIndex - 1) / ir.numberRing.pages) * ir.numberRing.step;
			
			#region "#do the job"
			if (ir.numberRing.type == NumberRingType.Inc)
			{
                // Incrementing adds the whole jump to the lowest digit and carries upward. The top
                // digit is reduced modulo the base, so the value wraps instead of growing: in base
                // 10, 199 plus 3 gives 202 and 999 plus 1 gives 000.
                rings0[0] += jumpCount;
                if (rings0.Length > 1)
                {
                    for (int m = 1; m < rings0.Length; m++)
                    {
                        if(rings0[m - 1] >= roll)
                        {
                            rings0[m] += rings0[m -1]/roll;
                            rings0[m - 1] = rings0[m - 1] % roll;
                        }
                        if( rings0[rings0.Length - 1] >= roll)
                        {
                            rings0[rings0.Length - 1] = rings0[rings0.Length - 1] % roll;
                        }
                    }
                }
                else
                {
                    if (rings0[0] >= roll)
                    {
                        rings0[0] = rings0[0] % roll;
                    }
                }
			}
			else if (ir.numberRing.type == NumberRingType.Dec)
			{
                if (rings0.Length > 1)
                {
                    // With more than one digit, decrementing subtracts one per jump and borrows: a
                    // digit of -1 becomes base minus 1 and takes one from the next digit, so 100
                    // minus 1 gives 099. A top digit below zero wraps to base minus 1, so 000
                    // minus 1 gives 999.
                    for (int jmp = 0; jmp < jumpCount; jmp++)
                    {
                        rings0[0]--;
                        for (int m = 1; m < rings0.Length; m++)
                        {
                            if (rings0[m - 1] < 0)
                            {
                                rings0[m] += rings0[m - 1] / roll - 1;
                                rings0[m - 1] = roll + (rings0[m - 1] % roll);
                            }
                            if (rings0[rings0.Length - 1] < 0)
                            {
                                rings0[rings0.Length - 1] = roll + (rings0[rings0.Length - 1] % roll);
                            }
                        }
                    }
                }
                else
                {
                    // A single digit has the whole jump subtracted and wraps modulo the base, e.g.
                    // 2 minus 5 in base 10 gives 7.
                    rings0[0] -= jumpCount;
                    if (rings0[0] < 0)
                    {
                        rings0[0] = (roll + (rings0[0] % roll)) % roll;
                    }
                }
			}
			#endregion "#do the job"
			
			// Digits are written back most significant first, each in the case class of the
			// original character at that position. A position that held a decimal digit but now
			// holds 10 or more is written as a capital letter.
			StringBuilder sb = new StringBuilder();
			
			if(roll == 26)
			{
				for (int m = rings0.Length - 1; m >= 0; m--)
				{
					char ch = sResult[m];
					if (ch >= 'a' && ch <= 'z')
					{
						sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('a')));
					}
					else if (ch >= 'A' && ch <= 'Z')
					{
						sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('A')));
					}
				}
			}
			else
			{
				for (int m = rings0.Length - 1; m >= 0; m--)
				{
					char ch = sResult[m];
					if (ch >= 'a' && ch <= 'f')
					{
						if(rings0[m] > 9)
							sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('a') - 10));
						else
							sb.Append(rings0[m].ToString());
					}
					else if (ch >= 'A' && ch <= 'F')
					{
						if(rings0[m] > 9)
							sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('A') - 10));
						else
							sb.Append(rings0[m].ToString());
					}
					else if (ch >= '0' && ch <= '9')
					{
						if(rings0[m] > 9)
							sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('A') - 10));
						else
							sb.Append(rings0[m].ToString());
					}
				}
			}
			sResult = sb.ToString();
			
			return sResult;
		}

		/// <summary>
		/// Performs one step of the bounded ring and is called only from GetNumberRing's bounded
		/// branch. It uses the digit arithmetic of GetNumberRingEx with a jump of 1 and returns
		/// data unchanged if StringToArray rejects a character. When the result leaves the range it
		/// is reset to startNumber, padded to data's length: with base 10, start 1 and end 5, a
		/// value of 5 becomes 6, which is out of range, so the result is 1.
		/// </summary>
		static string JumpOne(string data, int roll, INumberRing ir)
		{
			string sResult = data;
			
            StringBuilder strbldr = new StringBuilder();
            for (int m = sResult.Length - 1; m >= 0; m--)
            {
                strbldr.Append(sResult[m]);
            }
            sResult = strbldr.ToString();
    
            int[] rings0 = StringToArray(sResult, roll);
			if (rings0 == null)
                return data;

			if (ir.numberRing.type == NumberRingType.Inc)
			{
				rings0[0]++;
				if (rings0.Length > 1)
				{
					for (int m = 1; m < rings0.Length; m++)
					{
						if (rings0[m - 1] >= roll)
						{
							rings0[m] += rings0[m - 1] / roll;
							rings0[m - 1] = rings0[m - 1] % roll;
						}
						if (rings0[rings0.Length - 1] >= roll)
						{
							rings0[rings0.Length - 1] = rings0[rings0.Length - 1] % roll;
						}
					}
				}
				else
				{
					if (rings0[0] >= roll)
					{
						rings0[0] = rings0[0] % roll;
					}
				}
			}
			else if (ir.numberRing.type == NumberRingType.Dec)
			{
				if (rings0.Length > 1)
				{
					rings0[0]--;
					for (int m = 1; m < rings0.Length; m++)
					{
						if (rings0[m - 1] < 0)
						{
							rings0[m] += rings0[m - 1] / roll - 1;
							rings0[m - 1] = roll + (rings0[m - 1] % roll);
						}
						if (rings0[rings0.Length - 1] < 0)
						{
							rings0[rings0.Length - 1] = roll + (rings0[rings0.Length - 1] % roll);
						}
					}
				}
				else
				{
					rings0[0]--;
					if (rings0[0] < 0)
					{
						rings0[0] = roll + (rings0[0] % roll);
					}
				}
			}
			StringBuilder sb = new StringBuilder();
			
			if(roll == 26)
			{
				for (int m = rings0.Length - 1; m >= 0; m--)
				{
					char ch = sResult[m];
					if (ch >= 'a' && ch <= 'z')
					{
						sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('a')));
					}
					else if (ch >= 'A' && ch <= 'Z')
					{
						sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('A')));
					}
				}
			}
			else
			{
				for (int m = rings0.Length - 1; m >= 0; m--)
				{
					char ch = sResult[m];
					if (ch >= 'a' && ch <= 'f')
					{
						if(rings0[m] > 9)
							sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('a') - 10));
						else
							sb.Append(rings0[m].ToString());
					}
					else if (ch >= 'A' && ch <= 'F')
					{
						if(rings0[m] > 9)
							sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('A') - 10));
						else
							sb.Append(rings0[m].ToString());
					}
					else if (ch >= '0' && ch <= '9')
					{
						if(rings0[m] > 9)
							sb.Append(Convert.ToChar(rings0[m] + Convert.ToInt16('A') - 10));
						else
							sb.Append(rings0[m].ToString());
					}
				}
			}
			sResult = sb.ToString();
			
			if (ir.numberRing.startNumber != "0" ||
			    ir.numberRing.endNumber != "0")
			{
				if (ir.numberRing.type == NumberRingType.Inc)
				{
					bool? b = IsInRange(sResult, ir.numberRing.startNumber, ir.numberRing.endNumber, roll);
					if (b == false)
					{
						char c = roll == 26 ? 'A' : '0';
						sResult = ir.numberRing.startNumber.Length < data.Length ? 
							new string(c, data.Length - ir.numberRing.startNumber.Length) + ir.numberRing.startNumber : 
							ir.numberRing.startNumber;
					}
				}
				else
				{
					bool? b = IsInRange(sResult, ir.numberRing.endNumber, ir.numberRing.startNumber, roll);
					if(b == false)
					{
						char c = roll == 26 ? 'A' : '0';
						sResult = ir.numberRing.startNumber.Length < data.Length ? 
							new string(c, data.Length - ir.numberRing.startNumber.Length) + ir.numberRing.startNumber : 
							ir.numberRing.startNumber;
					}
				}
			}
			
			return sResult;
		}

		/// <summary>
		/// Converts each character to its digit value by the same rules GetNumberRingEx uses,
		/// keeping the string's order; returns null on the first character outside them.
		/// </summary>
		static int[] StringToArray(string ring, int roll)
		{
			int[] aresult = new int[ring.Length];

			#region "#initialize rings0 on different rolls"
			if(roll == 26)
			{
				for (int m = ring.Length - 1; m >= 0; m--)
				{
					char ch = ring[m];
					if (ch >= 'a' && ch <= 'z')
					{
						aresult[m] = Convert.ToInt16(ch) - Convert.ToInt16('a');
					}
					else if (ch >= 'A' && ch <= 'Z')
					{
						aresult[m] = Convert.ToInt16(ch) - Convert.ToInt16('A');
					}
					else
						return null;
				}
			}
			else
			{
				for (int m = ring.Length - 1; m >= 0; m--)
				{
					char ch = ring[m];
					if (ch >= '0' && ch <= '9')
					{
						aresult[m] = int.Parse(ch.ToString());
					}
					else if (ch >= 'a' && ch <= 'f')
					{
						aresult[m] = Convert.ToInt16(ch) - Convert.ToInt16('a') + 10;
					}
					else if (ch >= 'A' && ch <= 'F')
					{
						aresult[m] = Convert.ToInt16(ch) - Convert.ToInt16('A') + 10;
					}
					else
						return null;
				}
			}
			#endregion "#initialize rings0 on different rolls"
			
			return aresult;
		}
    }
}
