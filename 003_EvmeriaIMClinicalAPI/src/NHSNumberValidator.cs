/*
 * Checks whether a string passes a modulo 11 check over ten characters, returning true or false
 * and never throwing. Validate strips spaces, requires exactly ten characters, stores them as an
 * int array in a field and then calls Validator, which reads only that field, so the order of
 * these steps matters. One instance keeps the last number it checked.
 */
using System;
using System.Collections.Generic;

namespace Evmeria.IM.ClinicalAPI
{
    /// <summary>
    /// Takes a string input and converts to an int array to validate against NHS validation.
    /// 
    ///  Example integer matrix:
    /// 
    /// N = 9449305552
    /// B = 98765432xx
    /// 
    /// So 9 times 10 = 90
    ///     4 times 9 =  36
    ///     4 times 8 =  32
    ///     9 times 7 =  63
    ///     3 times 6 =  18
    ///     0 times 5 =  0
    ///     5 times 4 =  20
    ///     5 times 3 =  15
    ///     5 times 2 =  10
    ///     
    ///     TOTAL = 284
    ///     
    ///     This is then divided by 11 leaving us with a remainder of 9. 
    ///     
    ///     The remainder is subtracted from 11 – see below.
    ///     
    ///     11 – 9 gives us the number 2 as the check digit.
    ///     
    ///     When the modulo 11 check is completed then it is carried out again using the check digit in the matrix to see if the result still gives us the check digit. If this returns 0 the check has been completed successfully.
    /// </summary>
    public class NHSNumberValidator
    {
        private int numLength = 10;
        /// <summary>
        /// Set by Validate immediately before Validator reads it; Validator has no other input.
        /// </summary>
        private int[] iNhsNo;

        
        public bool Validate(string input)
        {
            bool validated = false;
            // The catch-all turns any failure, including a null input reaching Replace, into
            // false.
            try
            {
                input = input.Replace(" ", string.Empty);

                // Only spaces are removed, so "944 930 5552" becomes ten characters, while dashes
                // or other separators make the length wrong and the result false.
                if (input.Length == numLength)
                {
                    iNhsNo = ConvertToIntArray(input);

                    validated = Validator();
                }
            }
            catch
            {
                validated = false;
            }

            return validated;
        }


        private bool Validator()
        {
            int total = 0;
            int matrix = 10;
            // Weights run from 10 down to 1 across all ten array elements.
            for (int i = 0; i < numLength; i++)
            {
                total += iNhsNo[i] * matrix;
                matrix--;
            }
            int remainder = 0;
            Math.DivRem(total, 11, out remainder);
            // A remainder of 0 gives 11, which is mapped to 0 below; a remainder of 1 gives 10,
            // which rejects the number at once.
            int checkDigit = 11 - remainder;

            if (checkDigit == 11)
            {
                checkDigit = 0;
            }
            else if (checkDigit == 10)
            {
                //Number is invalid...
                return false;
            }

            // Passes only when the derived check digit equals the remainder itself. With remainder
            // 0, the digit becomes 0 and the check passes.
            if (checkDigit == remainder)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Produces one int per character, in the same order as the string.
        /// </summary>
        private static int[] ConvertToIntArray(string nhsNo)
        {
            //Declare a character array and convert our nhs number string to it
            char[] charArray = nhsNo.ToCharArray();
            //Declare a generic list of char and give it the characters in our character array
            List<char> charList = new List<char>(charArray);
            //Declare a list of int and give it each character's digit value; a character that is no digit throws
            List<int> intList = charList.ConvertAll<int>(c => int.Parse(c.ToString()));
            //Return the array of these int's
            return intList.ToArray();
        }
    }
}
