/*
 * Sorts a stock symbol into a rule key (R1, R2, R3, R4, R6 or R7) by checking its length and the
 * character at each position against fixed patterns. The checks run top to bottom and the first
 * match returns, so a symbol that fits several patterns gets the key of the earliest one, and
 * reordering the checks changes keys. A symbol that matches nothing yields an empty string, and a
 * null symbol throws when Length is read.
 */
namespace Core.BusinessLogic.Concession
{
    public class TwStockRuleKeyConverter : RuleKeyConverter
    {
        public override string Convert(string origin)
        {
            // Six characters made of 00, then 0-4, then three digits, for example 001234, give R4.
            if (origin.Length == 6 && origin[0] == '0' && origin[1] == '0' && origin[2] >= '0' && origin[2] <= '4' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9' && origin[5] >= '0' && origin[5] <= '9')//00XXXX //0000-0049
            {
                return "R4";
            }
            // Five characters made of 00, then 5-9, a digit and a last digit of 1-9, for example
            // 00571, give R4.
            if (origin.Length == 5 && origin[0] == '0' && origin[1] == '0' && origin[2] >= '5' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '1' && origin[4] <= '9')//00XXX//0051-0099
            {
                return "R4";
            }
            // The same 00 prefix with six characters whose last is K, L, M, R, S, U or V, for
            // example 00571K, gives R4. Other last letters fall through to later checks.
            if (origin.Length == 6 && origin[0] == '0' && origin[1] == '0' && origin[2] >= '5' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9') //00XXXK-00XXXP
            {
                if (origin[5] == 'K' || origin[5] == 'L' || origin[5] == 'M' || origin[5] == 'R' || origin[5] == 'S' || origin[5] == 'U' || origin[5] == 'V') //0051-0099
                {
                    return "R4";
                }
            }
            // Any six digits starting with 01 give R4.
            if (origin.Length == 6 && origin[0] == '0' && origin[1] == '1' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9' && origin[5] >= '0' && origin[5] <= '9')//01XXXX //0100~
            {
                return "R4";
            }

            // Six digits starting with 0 and then 3-8, for example 031234, give R2.
            if (origin.Length == 6 && origin[0] == '0' && origin[1] >= '3' && origin[1] <= '8' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9' && origin[5] >= '0' && origin[5] <= '9')//0XXXXX(excepts 00XXXX, 01XXXX)
            {
                return "R2";
            }

            // The same 0 and 3-8 prefix with P, U, T, F, Q, C, B, X or Y as the last character
            // also gives R2.
            if (origin.Length == 6 && origin[0] == '0' && origin[1] >= '3' && origin[1] <= '8' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9') //0XXXXP-0XXXXY
            {
                if (origin[5] == 'P' || origin[5] == 'U' || origin[5] == 'T' || origin[5] == 'F' || origin[5] == 'Q' || origin[5] == 'C' || origin[5] == 'B' || origin[5] == 'X' || origin[5] == 'Y') //0500-0899
                {
                    return "R2";
                }
            }
            // Four digits not starting with 0, for example 1234, give R1.
            if (origin.Length == 4 && origin[0] >= '1' && origin[0] <= '9' && origin[1] >= '0' && origin[1] <= '9' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' ) //XXXX
            {
                return "R1";
            }
            // This check and the four after it cover six-character codes of 91 plus two digits,
            // followed by two more digits or by C1-C9, GD-GL, F1-F9 or G1-G9. All of them give R1.
            if (origin.Length == 6 && origin[0] == '9' && origin[1] == '1' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9' && origin[5] >= '0' && origin[5] <= '9') //91XXXX
            {
                return "R1";
            }
            if (origin.Length == 6 && origin[0] == '9' && origin[1] == '1' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] == 'C' && origin[5] >= '1' && origin[5] <= '9') //91XXC1-91XXC9
            {
                return "R1";
            }
            if (origin.Length == 6 && origin[0] == '9' && origin[1] == '1' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] == 'G' && origin[5] >= 'D' && origin[5] <= 'L') //91XXGD-91XXGL
            {
                return "R1";
            }
            if (origin.Length == 6 && origin[0] == '9' && origin[1] == '1' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] == 'F' && origin[5] >= '1' && origin[5] <= '9') //91XXF1-91XXF9
            {
                return "R1";
            }
            if (origin.Length == 6 && origin[0] == '9' && origin[1] == '1' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] == 'G' && origin[5] >= '1' && origin[5] <= '9') //91XXG1-91XXG9
            {
                return "R1";
            }
            // Any five characters whose last is a letter A-Y give R1, whatever the first four are.
            if (origin.Length == 5 && origin[4] >= 'A' && origin[4] <= 'Y') //XXXXA-XXXXY
            {
                return "R1";
            }

            // From here on only the last two positions are checked, so these G and F suffixes
            // apply to any prefix not matched above. GA-GC give R1, and the G and F suffixes below
            // give R3.
            if (origin.Length == 6 && origin[4] == 'G' && origin[5] >= 'A' && origin[5] <= 'C') //XXXXXGA-XXXXXGC
            {
                return "R1";
            }
            if (origin.Length == 6 && origin[4] == 'G' && origin[5] >= 'D' && origin[5] <= 'L') //XXXXXGD-XXXXXGL
            {
                return "R3";
            }
            if (origin.Length == 6 && origin[4] == 'G' && origin[5] >= '1' && origin[5] <= '9') //XXXXXG1-XXXXXG9
            {
                return "R3";
            }
            if (origin.Length == 6 && origin[4] == 'F' && origin[5] >= '1' && origin[5] <= '9') //XXXXXF1-XXXXXF9
            {
                return "R3";
            }
            
            if (origin.Length == 5 && origin[4] >= 'L' && origin[4] <= 'W') //XXXXL-XXXXW
            {
                return "R1";
            }
            // A fifth character Z followed by a digit gives R1.
            if (origin.Length == 6 && origin[4] == 'Z' && origin[5] >= '0' && origin[5] <= '9') //XXXXXZ0-XXXXXZ9
            {
                return "R1";
            }

            // A fifth character 0 followed by 1-9 gives R3. Six-digit codes starting with 01 or
            // 03-08 have already returned before this point.
            if (origin.Length == 6 && origin[4] == '0' && origin[5] >= '1' && origin[5] <= '9') //XXXXX01-XXXXX09
            {
                return "R3";
            }

            // Six characters of A, C or D followed by five digits give R7.
            if (origin.Length == 6)
            {
                if (origin[0] == 'A' || origin[0] == 'C' || origin[0] == 'D')
                {
                    if (origin[1] >= '0' && origin[1] <= '9' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9' && origin[5] >= '0' && origin[5] <= '9')//A0-A9+4碼數字-00~979,98?,99
                    {
                        return "R7";
                    }
                }
            }
            // Any remaining six-character code starting with F gives R6.
            if (origin.Length == 6 && origin[0] == 'F') //FXXXX-FXX(X~9)9
            {
                return "R6";
            }
            // This matches only when the fifth character is 9, either in six characters ending in
            // a digit or in five characters; both give R3.
            if ((origin.Length == 6 && origin[4] >= '1' && origin[4] == '9' && origin[5] >= '0' && origin[5] <= '9') || (origin.Length == 5 && origin[4] >= '1' && origin[4] == '9')) //XXX1~XXX9
            {
                return "R3";
            }

            // A code of 02, three digits, then a digit or B, L, R or S gives R4. This check runs
            // last, so a 02 code caught by an earlier suffix check keeps that key; for example
            // 021201 is R3.
            if (origin.Length == 6 && origin[0] == '0' && origin[1] == '2' && origin[2] >= '0' && origin[2] <= '9' && origin[3] >= '0' && origin[3] <= '9' && origin[4] >= '0' && origin[4] <= '9') //02XXXL~02XXXZ
            {
                if (origin[5] >= '0' && origin[5] <= '9' || origin[5] == 'B' || origin[5] == 'L' || origin[5] == 'R' || origin[5] == 'S')
                {
                    return "R4";
                }
            }
            return "";
        }
    }
}
