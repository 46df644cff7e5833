/*
 * Gives user-control panels shared helpers that format date, time, amount and count fields as
 * display strings, passing each to X9View.FormatForDisplay with a Canadian-format flag. The value
 * helpers show the stored value alone when it matches its calculated counterpart, and otherwise
 * append the calculated one in parentheses.
 */
using System.Windows.Forms;

namespace x9View
{
    public class BasePanel : UserControl
    {
        protected string DisplayDate(x9View.Fields.x9Date dt, bool isCanadian)
        {
            return X9View.FormatForDisplay(dt, isCanadian);
        }
        protected string DisplayTime(x9View.Fields.x9Time dt, bool isCanadian)
        {
            return X9View.FormatForDisplay(dt, isCanadian);
        }
        protected string DisplayValue(x9View.Fields.x9Amount amount, x9View.Fields.x9Amount calculatedAmount, bool isCanadian)
        {
            string result = "";
            // Both amounts are cast to decimal for the comparison. For example, stored 10.00
            // against calculated 12.50 shows the stored text followed by the calculated text in
            // parentheses.
            if ((decimal)amount != (decimal)calculatedAmount)
            {
                result = string.Format("{0} ({1})", X9View.FormatForDisplay(amount, isCanadian), X9View.FormatForDisplay(calculatedAmount, isCanadian));
            }
            else
            {
                result = X9View.FormatForDisplay(amount, isCanadian);
            }
            return result;
        }
        protected string DisplayValue(int number, int calculatedNumber, bool isCanadian)
        {
            string result = "";
            if (number != calculatedNumber)
            {
                result = string.Format("{0} ({1})", X9View.FormatForDisplay((object)number, isCanadian), X9View.FormatForDisplay((object)calculatedNumber, isCanadian));
            }
            else
            {
                result = X9View.FormatForDisplay((object)number, isCanadian);
            }
            return result;
        }
    }
}
