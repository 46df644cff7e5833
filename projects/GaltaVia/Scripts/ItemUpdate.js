// The client functions the item grids and the item detail attach to their controls; saving a row calls
// the ItemUpdate script service.
var ItemUpdateUrl = document.currentScript.src.replace(/Scripts\/ItemUpdate\.js.*$/, "ItemUpdate.asmx");
function $id(id) { return document.getElementById(id); }
function toggleImage() {
  var f = document.querySelector("img[id$='imgMatchFront']"), r = document.querySelector("img[id$='imgMatchRear']");
  if (f && r) { var s = f.style.display; f.style.display = r.style.display; r.style.display = s; }
}
function resizeImage() {
  var imgs = document.querySelectorAll("img[id$='imgMatchFront'], img[id$='imgMatchRear']");
  for (var i = 0; i < imgs.length; i++) if (imgs[i].naturalWidth > 750) imgs[i].width = 750;
}
function MarkChange(btnSave) { var b = $id(btnSave); if (b) { b.disabled = false; b.style.fontWeight = "bold"; } }
function ChangeStatusLabel(hdn, btn, ddl, txt, imgReason, imgRouting, isSuper, btnSave, alwaysEnabled) {
  var marked = $id(hdn).value != "1";
  $id(hdn).value = marked ? "1" : "0";
  $id(btn).value = marked ? "Marked For Return" : "Presented";
  $id(ddl).disabled = !marked && alwaysEnabled != "True";
  $id(txt).disabled = !marked && alwaysEnabled != "True";
  if (btnSave) MarkChange(btnSave);
}
function ValidateRow(itemID, ddl, txt, imgReason, imgRouting, field, show) {
  var okReason = $id(ddl).selectedIndex > 0, okRouting = $id(txt).value.replace(/\s/g, "").length == 9;
  if (show) {
    $id(imgReason).title = okReason ? "" : "Choose a return reason";
    $id(imgRouting).title = okRouting ? "" : "The routing number has 9 digits";
  }
  return okReason && okRouting;
}
function SaveRow(itemID, btn, ddl, txt, btnSave) {
  var x = new XMLHttpRequest();
  x.open("POST", ItemUpdateUrl + "/UpdateItemAll", true);
  x.setRequestHeader("Content-Type", "application/json; charset=utf-8");
  x.onload = function () { $id(btnSave).value = (x.status == 200 && x.responseText.indexOf("true") >= 0) ? "Saved" : "Not saved"; };
  x.send(JSON.stringify({ itemID: parseInt(itemID), status: $id(btn).value, sReason: $id(ddl).value, routingNum: $id(txt).value }));
}
function KeyPress(e, ddl) { return e.keyCode != 13; }
function toggleMarkAll(ddl, btn) { $id(btn).disabled = $id(ddl).selectedIndex <= 0; }
