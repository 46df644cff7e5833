// The client functions that UtilityWeb's controls call from the markup they render: DJPanel,
// DJTextBox, DJGridView, DJDropDownList and the ShowProgressOnClick option of the others. Included
// by the app's master page and by the UtilityWeb example.

// DJPanel's startup scripts fill these.
var PanelStatusList = {};
var ControlStatusList = [];
var SelectedRow = null;
var OpenLookUpDiv = null;

function GetObject(id) { return document.getElementById(id); }

function showWait(b) { document.body.style.cursor = 'wait'; return true; }
function ShowProgress() { return showWait(); }

function SetHL(id, on) { var o = GetObject(id); if (o) o.style.backgroundColor = on ? '#ffffcc' : ''; }

// DJPanel: the header and footer light up under the mouse; a click shows or hides the inner
// panels, and their hidden fields keep the display for the next postback.
function HLPanel(panelId, headerId, footerId) { SetHL(headerId, true); SetHL(footerId, true); }
function UnHLPanel(panelId, headerId, footerId) { SetHL(headerId, false); SetHL(footerId, false); }
function PanelStatus(panelId, inputId, initialDisplay, userCanToggle) {
    this.PanelID = panelId; this.InputID = inputId; this.InitialDisplay = initialDisplay; this.UserCanToggle = userCanToggle;
}
function TogglePart(panelId, inputId) {
    var p = GetObject(panelId), i = GetObject(inputId);
    if (!p) return;
    p.style.display = p.style.display == 'none' ? 'block' : 'none';
    if (i) i.value = p.style.display;
}
function TogglePanel(panelId, headerId, footerId, oneId, inpOneId, twoId, inpTwoId) {
    TogglePart(oneId, inpOneId);
    TogglePart(twoId, inpTwoId);
}

// DJTextBox: highlight under the mouse and while focused; Enter does not submit; a Decimal or
// Integer box takes only the characters its pattern allows.
function HLTextBox(id) { SetHL(id, true); }
function UnHLTextBox(id) { if (document.activeElement != GetObject(id)) SetHL(id, false); }
function FocusTextBox(id) { SetHL(id, true); }
function BlurTextBox(id) { SetHL(id, false); }
function NoEnter() { return !(window.event && window.event.keyCode == 13); }
function validVal(e, pattern) {
    var k = e.which || e.keyCode;
    return k < 32 || pattern.test(String.fromCharCode(k));
}
function ShowLookUpDiv(textBox, div, valueField) { OpenLookUpDiv = div; if (div) div.style.display = 'block'; }
function HideLookUpDiv() { if (OpenLookUpDiv) OpenLookUpDiv.style.display = 'none'; OpenLookUpDiv = null; }

// DJGridView: rows light up under the mouse; a pressed row stays selected.
function MouseEnter(row, color, textColor) { row.style.backgroundColor = color; row.style.color = textColor; }
function MouseLeave(row) {
    if (row == SelectedRow) return;
    row.style.backgroundColor = row.getAttribute('OriginalColor');
    row.style.color = row.getAttribute('OriginalTextColor');
}
function MouseDown(row, index, color, textColor) {
    var old = SelectedRow;
    SelectedRow = row;
    if (old) MouseLeave(old);
    MouseEnter(row, color, textColor);
}
