/*
 * Check box list that can bind itself once on first load. It carries an arbitrary Data value in
 * ViewState and exposes its selected items as a collection.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;

public class DJCheckBoxList : CheckBoxList {
   private Boolean autoDataBind;

   protected override void OnLoad(EventArgs e) {
      // The bound flag comes back from ViewState on postbacks, so posted selections are not wiped
      // by a rebind.
      if (AutoDataBind && !IsAutoBound) {
         this.DataBind();
         IsAutoBound = true;
      }
      base.OnLoad(e);
   }

   public object Data {
      get {
         return ViewState["Data"];
      }
      set {
         ViewState["Data"] = value;
      }
   }
   public Boolean AutoDataBind {
      get {
         return autoDataBind;
      }
      set {
         autoDataBind = value;
      }
   }
   private Boolean IsAutoBound {
      get {
         return Convert.ToBoolean(ViewState["IsAutoBound"] ?? false);
      }
      set {
         ViewState["IsAutoBound"] = value;
      }
   }
   public ListItemCollection SelectedItems {
      get {
         // Built anew on every read, in Items order; it is empty when nothing is selected.
         ListItemCollection li = new ListItemCollection();
         foreach (ListItem itm in Items) {
            if (itm.Selected) {
               li.Add(itm);
            }
         }
         return li;
      }
   }
}
