/*
 * Fills and reads a status radio list whose item values pack two numbers as "browse item-status".
 * The browse number is the BrowseStatus value, and the item status is the same number, or for
 * values above All (5) that value minus 5. IngestedWaitingReview (8) therefore gives "8 3", and
 * All gives "5 5". The readers split the selected value on the space, so a selection is required.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;
using GaltaVia;


public static class WebHelper
{
    public static void SetupBrowseStatusRBL(RadioButtonList rblStatus)
    {
        rblStatus.Items.Clear();
        // Enum.GetValues returns the values in ascending order (0,1,2,3,4,5,8), so All lands at
        // index 5 and IngestedWaitingReview at index 6, which GetALLIndex relies on.
        foreach (BrowseEventArgs.BrowseStatus s in Enum.GetValues(typeof(BrowseEventArgs.BrowseStatus)))
        {
            string sValue = string.Format("{0} {1}", (int)s, WebHelper.GetStatusValue(s));
            rblStatus.Items.Add(new ListItem(BrowseEventArgs.StatusFilterText(s), sValue));
        }
        rblStatus.SelectedIndex = WebHelper.GetALLIndex();
    }

    public static EItemStatus GetItemStatus(RadioButtonList rblStatus)
    {
        string sValue = WebHelper.GetItemStatusFromValue(rblStatus);
        return (EItemStatus)Convert.ToInt32(sValue);
    }

    public static BrowseEventArgs.BrowseStatus GetBrowseStatus(RadioButtonList rblStatus)
    {
        string sValue = WebHelper.GetBrowseStatusFromValue(rblStatus);
        return (BrowseEventArgs.BrowseStatus)Convert.ToInt32(sValue);
    }

    public static string GetBrowseStatusFromValue(RadioButtonList rblStatus)
    {
        string[] arr = rblStatus.SelectedValue.Split(' ');
        return arr[0];  
    }
    public static string GetItemStatusFromValue(RadioButtonList rblStatus)
    {
        string[] arr = rblStatus.SelectedValue.Split(' ');
        // The second number is the item status; for example, "8 3" yields "3".
        return arr[1];
    }

    public static string GetStatusValue(RadioButtonList rblStatus)
    {
        return WebHelper.GetStatusValue((BrowseEventArgs.BrowseStatus)Convert.ToInt32(WebHelper.GetBrowseStatusFromValue(rblStatus)));
    }

    public static string GetStatusValue(BrowseEventArgs.BrowseStatus s)
    {
        string sValue;
        // Only values past All are shifted; 8 becomes 3, and 0 to 5 map to themselves.
        if ((int)s > (int)BrowseEventArgs.BrowseStatus.All)
        {
            int iValue = (int)s - (int)BrowseEventArgs.BrowseStatus.All;
            sValue = iValue.ToString();
        }
        else
        {
            sValue = ((int)s).ToString();
        }
        return sValue;
    }

    public static void AlterCriteriaForRBL(RadioButtonList rblStatus, List<ItemDetailCriteria> criteriaList)
    {
        // The "All" item is recognised by its text, compared without case.
        bool bIsALLListItem = rblStatus.SelectedItem.Text.ToUpper() == BrowseEventArgs.StatusFilterText(BrowseEventArgs.BrowseStatus.All).ToUpper();

        ItemDetailCriteria stCriteria = criteriaList.Find(IDC => IDC.FieldTag == EItemDetailField.ItemStatus);
        ItemDetailCriteria ingestedStatusCriteria = criteriaList.Find(IDC => IDC.FieldTag == EItemDetailField.IngestedItemStatus);

        // List.Find and Remove each act on the first matching criterion only, so one existing
        // status filter of each kind is dropped before the new one is added.
        if (stCriteria != null) criteriaList.Remove(stCriteria);
        if (ingestedStatusCriteria != null) criteriaList.Remove(ingestedStatusCriteria);

        int itemStatus = Convert.ToInt32(GetItemStatusFromValue(rblStatus));
        if (!bIsALLListItem)
        {
            // Items after All are ingested statuses, so selecting "Originally Waiting Review"
            // (index 6) adds IngestedItemStatus "3". Selecting All adds no status filter at all.
            if (rblStatus.SelectedIndex > GetALLIndex())
            {
                criteriaList.Add(new ItemDetailCriteria(EItemDetailField.IngestedItemStatus, itemStatus.ToString(), EFieldOrder.NoOrder));
            }
            else
            {
                criteriaList.Add(new ItemDetailCriteria(EItemDetailField.ItemStatus, itemStatus.ToString(), EFieldOrder.NoOrder));
            }
        }
    }
    public static int GetALLIndex()
    {
        return 5;
    }
}
