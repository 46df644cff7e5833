/*
 * Image button that fills in a default tooltip and alt text from its command name, and swaps
 * images by folder convention. A hover image sits in an hl subfolder beside the normal image, and
 * a disabled image in a da subfolder. All of this happens in CreateChildControls, so ImageUrl,
 * Enabled and CommandName must be set before child controls are created.
 */
namespace UtilityWeb;
using System;
using System.Web.UI.WebControls;

public class DJHoverButton : ImageButton, System.Web.UI.INamingContainer {
   private String clientSideClickFunction;
   private Boolean showProgressOnClick;

   public string ClientSideClickFunction {
      get {
         return clientSideClickFunction;
      }
      set {
         // Assigning a client-side click handler also turns off validation for this button.
         CausesValidation = false;
         clientSideClickFunction = value;
      }
   }
   public Boolean ShowProgressOnClick {
      get {
         return showProgressOnClick;
      }
      set {
         showProgressOnClick = value;
      }
   }

   protected override void CreateChildControls() {
      // An explicit ToolTip wins. Otherwise CommandName is matched without regard to case, and
      // names not listed leave both texts unset.
      if (string.IsNullOrEmpty(ToolTip)) {
         switch (CommandName.ToUpper()) {
            case "UPDATE":
               ToolTip = "Save changes";
               AlternateText = "Save changes";
               break;
            case "CANCEL":
               ToolTip = "Discard changes";
               AlternateText = "Discard changes";
               break;
            case "DELETE":
               ToolTip = "Delete this record";
               AlternateText = "Delete this record";
               break;
            case "EDIT":
               ToolTip = "Edit this record";
               AlternateText = "Edit this record";
               break;
            case "CLONE":
               ToolTip = "Clone this record";
               AlternateText = "Clone this record";
               break;
            case "INSERT":
               ToolTip = "Add new record";
               AlternateText = "Add new record";
               break;
            case "SELECT":
               ToolTip = "Additional Settings";
               AlternateText = "Additional Settings";
               break;
            case "ORGANIZATIONS":
               ToolTip = "Organizations";
               AlternateText = "Organizations";
               break;
            case "SUBSITES":
               ToolTip = "SubSites";
               AlternateText = "SubSites";
               break;
            case "DOCUMENTS":
               ToolTip = "Documents";
               AlternateText = "Documents";
               break;
         }
      }
      if (ShowProgressOnClick) {
         Attributes.Add("onclick", "top.ShowProgress()");
      }
      if (!string.IsNullOrEmpty(clientSideClickFunction)) {
         this.Attributes.Add("onclick", clientSideClickFunction);
      }
      // Example: ~/Images/btnEdit.gif gives fName btnEdit.gif and fPath ~/Images; the URL needs at
      // least one slash.
      string fName = ImageUrl.Substring(ImageUrl.LastIndexOf('/') + 1);
      string fPath = ImageUrl.Substring(0, ImageUrl.LastIndexOf('/'));
      if (IsEnabled) {
         // An enabled button whose URL points into da is moved back to the normal image. Example:
         // ~/Images/da/btnEdit.gif becomes ~/Images/btnEdit.gif, with hover
         // ~/Images/hl/btnEdit.gif.
         if (ImageUrl.Contains("/da/")) {
            fPath = fPath.Remove(fPath.LastIndexOf("/da"));
            ImageUrl = fPath + "/" + fName;
         }
         this.Attributes["onmouseover"] = string.Format("this.src='{0}'", this.ResolveClientUrl(fPath + "/hl/" + fName));
         this.Attributes["onmouseout"] = string.Format("this.src='{0}'", this.ResolveClientUrl(ImageUrl));
      } else {
         // Disabled buttons use the da copy; the check keeps an already disabled URL from gaining
         // a second da.
         if (!ImageUrl.Contains("/da/")) {
            ImageUrl = fPath + "/da/" + fName;
         }
      }
      base.CreateChildControls();

   }
}
