/*
 * Bulleted list that binds itself during load when AutoDataBind is set. It does this once, then
 * records in ViewState that it has bound, so postbacks do not rebind.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;

public class DJBulletedList : BulletedList {
   Boolean autoDataBind;

   protected override void OnLoad(EventArgs e) {
      if (AutoDataBind && !IsAutoBound) {
         this.DataBind();
         IsAutoBound = true;
      }
      base.OnLoad(e);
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
         // A missing entry reads as not yet bound.
         return Convert.ToBoolean(ViewState["IsAutoBound"] ?? false);
      }
      set {
         ViewState["IsAutoBound"] = value;
      }
   }
}
