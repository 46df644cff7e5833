/*
 * Exposes script-callable web methods that change a return item's status, return reason, routing
 * number or vendor through X9Return. Each method reads the AX9SQLConnect connection string itself
 * and reports success as a bool instead of throwing. UpdateVendorAsync queues ProcessVendorUpdate
 * on the thread pool, and that method calls UpdateVendor on the worker thread and logs any failure
 * through DBLogger. Status strings arrive either as enum member names or as the display text
 * "Marked For Return", which is mapped by hand because Enum.Parse cannot match a name containing
 * spaces.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using MelsaRia.X9SQL;
using System.Threading;
using MelsaRia.X9SQL.Query;
using MelsaRia.Tools.Sql;
using System.Configuration;
using GaltaVia;

[WebService(Namespace = "http://www.melsaria.com/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ItemUpdate : System.Web.Services.WebService
{
    /// <summary>
    /// Carries both arguments of a queued vendor update as the single state object that a
    /// WaitCallback accepts.
    /// </summary>
    private class VendorToUpdate
    {
        public int returnItemID;
        public string vendor;
    }

    public void ProcessVendorUpdate(Object o)
    {
        DBLogger LogErr = null;
        string msg = null;

        try
        {
            // String corresponding to the database connection key.
            string connectKey = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
            // Create the error logger.
            LogErr = new DBLogger(connectKey);
            LogErr.Subject = "Update Vendor";

            VendorToUpdate vtu = (VendorToUpdate)o;

            // Update the vendor.
            msg = string.Format(
	            "Updating return item (ID={0}) with vendor {1}",
	            vtu.returnItemID,
	            vtu.vendor);
            // UpdateVendor reports failure as false rather than throwing, so this throw turns it
            // into an exception that the catch below logs.
            if (!UpdateVendor(vtu.returnItemID, vtu.vendor))
            {
                throw new Exception("Unable to update vendor.");
            }
        }
        catch (Exception e)
        {
            LogErr.LogErrorMessage(e, msg);
        }
    }

    #region Asynchronous Execution Web Methods

    [WebMethod]
    public bool UpdateItemAll(int itemID, string status, string sReason, string routingNum)
    {
        string connectKey = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
        try
        {
            EItemStatus? eItemStatus;
            // Display text, as produced by Globals.ItemStatusText, is mapped by hand. Any other
            // string must be an EItemStatus member name (case-sensitive) or a number, or
            // Enum.Parse throws ArgumentException and the method returns false.
            if (status == "Marked For Return")
            {
                eItemStatus = EItemStatus.MarkedForReturned;
            }
            else
            {
                eItemStatus = (EItemStatus)Enum.Parse(typeof(EItemStatus), status);
            }
            char? reason = GlobalSettings.GetValidatedReturnCode(sReason);
            // Only ApplicationException and ArgumentException from these steps become false; other
            // exception types propagate to the web service caller.
            X9Return.UpdateItem(connectKey, itemID, eItemStatus, reason, routingNum);
            return true;
        }
        catch (ApplicationException e)
        {
            return false;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    [WebMethod]
    public bool UpdateVendorAsync(int returnItemID, string vendor)
    {
        bool ok = false;
        try
        {
            // Assemble the vendorToUpdate object.
            VendorToUpdate vendorToUpdate = new VendorToUpdate();
            vendorToUpdate.returnItemID = returnItemID;
            vendorToUpdate.vendor = vendor;
            WaitCallback callback = new WaitCallback(ProcessVendorUpdate);
            // A true result only means the work item was queued. Whether the update itself
            // succeeded is recorded only by the log that ProcessVendorUpdate writes.
            ok = ThreadPool.QueueUserWorkItem(callback, vendorToUpdate);
        }
        catch
        {
            ok = false;
        }
        return ok;
    }

    [WebMethod]
    public bool UpdateVendor(int returnItemID, string vendor)
    {
        string connectKey = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
        try
        {
            // Sets the vendor with the status fixed at MarkedForReturned; only
            // ApplicationException is turned into false here.
            X9Return.UpdateReturnItem(null, null, connectKey, returnItemID, EItemStatus.MarkedForReturned, vendor, null);
            return true;
        }
        catch (ApplicationException e)
        {
            return false;
        }
    }

    [WebMethod]
    public bool UpdateItemStatus(int itemID, string status)
    {
        string connectKey = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
        try
        {
            EItemStatus eItemStatus;
            // Status parsing matches UpdateItemAll, but here any exception, including an unknown
            // status name, returns false.
            if (status == "Marked For Return")
            {
                eItemStatus = EItemStatus.MarkedForReturned;
            }
            else
            {
                eItemStatus = (EItemStatus)Enum.Parse(typeof(EItemStatus), status);
            }

            switch (eItemStatus)
            {
                // Moving an item back to Presented goes through UnmarkItemForReturn rather than a
                // plain status write; every other status is written directly.
                case EItemStatus.Presented:
                    X9Return.UnmarkItemForReturn(connectKey, itemID, false);
                    break;
                default:
                    X9Return.UpdateItemStatus(connectKey, itemID, eItemStatus);
                    break;
            }
            return true;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    [WebMethod]
    public bool ItemUpdateReturnReason(int itemID, string sReason)
    {
        string connectKey = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
        try
        {
            // Any exception here, including one from validating or casting the code, makes the
            // method return false.
            char reason = (char)GlobalSettings.GetValidatedReturnCode(sReason);
            X9Return.UpdateItemReturnReason(connectKey, itemID, reason);
            return true;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    [WebMethod]
    public bool UpdateItemReturnRoutingNum(int itemID, string routingNum)
    {
        string connectKey = ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();
        try
        {
            X9Return.UpdateManualReturnRoutingNum(connectKey, itemID, routingNum);
            return true;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    #endregion
}
