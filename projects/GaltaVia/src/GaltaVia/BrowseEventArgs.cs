using System;

namespace GaltaVia
{
    /// <summary>
    /// Allows users to browse to the parent to browse to a different list of items
    /// The GOBACKs is usws to indicate that the user browsed from one level lo the next
    /// </summary>
    [Serializable]
    public class BrowseEventArgs: EventArgs
    {
        /// <summary>
        /// This indicates the action to do once the user select an item in the a given level
        /// The the users specified the file level and selected a specific file for instance
        /// it will return ShowCashLetters as the Action to do next 
        /// </summary>
        public enum BrowseAction { GoBack, ShowFiles, ShowCashLetters, ShowBundles, ShowItems, ShowItem, ShowDuplicates, ShowDupsReturned, ShowWaitingReview, ShowMarkedReturn, ShowReturned, RemoveFile };

        /// <summary>
        /// Indicates the level from which the BrowseEventArgs were generated 
        /// The Next indicates that the users simply want to continue on with the next level
        /// </summary>
        public enum BrowseLevel { Next, File, CashLetter, Bundle, Item };

        /// <summary>
        /// If the user left clicked a cash letter then this property 
        /// return the cash letter ID
        /// </summary>
        public int SelectedID { get; set; }

        /// <summary>
        /// If the user left clicked a cash letter then this property 
        /// return the cash letter index
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// String value returned
        /// </summary>
        public string SelectedElement { get; set; }
        /// <summary>
        /// The constructors set Action on every path, to GoBack if none is given.
        /// </summary>
        public BrowseAction Action { get; set; }
        public BrowseLevel Level { get; set; }
        /// <summary>
        /// The constructors start this at All unless a status is passed in.
        /// </summary>
        public BrowseStatus StatusFilter { get; set; }
        /// <summary>
        /// The parameterless constructor leaves this at 0; every other constructor sets it to 1 or
        /// to the value passed in.
        /// </summary>
        public int ElementCount { get; set; }
        public int ReturnItemID { get; set; }

        /// <summary>
        /// Values are explicit and skip 6 and 7, so casting a status to int gives these numbers,
        /// not its position in the list.
        /// </summary>
        public enum BrowseStatus
        {
            Presented = 0,
            MarkedForReturn = 1,
            Returned = 2,
            WaitingReview = 3,
            InvalidForReturn = 4,
            All = 5,
            IngestedWaitingReview = 8
        }

        /// <summary>
        /// InvalidForReturn has no case here, so it returns "Unknown", as does any integer cast to
        /// BrowseStatus that matches no member.
        /// </summary>
        public static string StatusFilterText(BrowseStatus status)
        {
            switch (status)
            {
                case BrowseStatus.All:
                    return "All";
                case BrowseStatus.Presented:
                    return "Presented";
                case BrowseStatus.MarkedForReturn:
                    return "Marked for Return";
                case BrowseStatus.Returned:
                    return "Returned";
                case BrowseStatus.WaitingReview:
                    return "Waiting Review";
                case BrowseStatus.IngestedWaitingReview:
                    return "Originally Waiting Review";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// This is the only constructor that leaves ElementCount at 0; every other overload sets it
        /// to 1 or to the value passed in. Here Action is GoBack, Level is File, SelectedElement is
        /// empty, and StatusFilter is All.
        /// </summary>
        public BrowseEventArgs()
            : base()
        {
            SelectedID = 0;
            ReturnItemID = 0;
            SelectedElement = "";
            SelectedIndex = 0;
            Action = BrowseAction.GoBack;
            Level = BrowseLevel.File;
            StatusFilter = BrowseStatus.All;
        }
        /// <summary>
        /// Overloads without a Level parameter fix Level at File. Overloads without a Status
        /// parameter use All. Overloads without an ElementCount parameter use 1.
        /// </summary>
        public BrowseEventArgs(BrowseAction Action, int SelectedID, string SelectedElement)
            : base()
        {
            this.SelectedID = SelectedID;
            ReturnItemID = 0;
            this.SelectedElement = SelectedElement;
            SelectedIndex = 0;
            this.Action = Action;
            this.Level = BrowseLevel.File;
            StatusFilter = BrowseStatus.All;
            ElementCount = 1;
        }

        /// <summary>
        /// This is the only constructor that sets ReturnItemID. All the others reset it to 0.
        /// </summary>
        public BrowseEventArgs(BrowseAction Action, int SelectedID, int ReturnItemID, string SelectedElement)
            : base()
        {
            this.SelectedID = SelectedID;
            this.ReturnItemID = ReturnItemID;
            this.SelectedElement = SelectedElement;
            SelectedIndex = 0;
            this.Action = Action;
            this.Level = BrowseLevel.File;
            StatusFilter = BrowseStatus.All;
            ElementCount = 1;
        }

        /// <summary>
        /// SelectedIndex stays 0 unless an overload takes it as a parameter.
        /// </summary>
        public BrowseEventArgs(BrowseAction Action, int SelectedID, string SelectedElement, BrowseLevel Level)
            : base()
        {
            this.Action = Action;
            this.SelectedID = SelectedID;
            ReturnItemID = 0;
            SelectedIndex = 0;
            this.SelectedElement = SelectedElement;
            this.Level = Level;
            StatusFilter = BrowseStatus.All;
            ElementCount = 1;
        }
        public BrowseEventArgs(BrowseAction Action, int SelectedID, string SelectedElement, int SelectedIndex, BrowseLevel Level)
            : base()
        {
            this.Action = Action;
            this.SelectedID = SelectedID;
            ReturnItemID = 0;
            this.SelectedIndex = SelectedIndex;
            this.SelectedElement = SelectedElement;
            this.Level = Level;
            StatusFilter = BrowseStatus.All;
            ElementCount = 1;
        }
        public BrowseEventArgs(BrowseAction Action, int SelectedID, string SelectedElement, int SelectedIndex, BrowseLevel Level, BrowseStatus Status)
            : base()
        {
            this.Action = Action;
            this.SelectedID = SelectedID;
            ReturnItemID = 0;
            this.SelectedIndex = SelectedIndex;
            this.SelectedElement = SelectedElement;
            this.Level = Level;
            this.StatusFilter = Status;
            ElementCount = 1;
        }
        /// <summary>
        /// This overload and the next differ only in whether StatusFilter is taken from the caller
        /// or fixed at All.
        /// </summary>
        public BrowseEventArgs(BrowseAction Action, int SelectedID, string SelectedElement, int SelectedIndex, BrowseLevel Level, BrowseStatus Status, int ElementCount)
            : base()
        {
            this.Action = Action;
            this.SelectedID = SelectedID;
            ReturnItemID = 0;
            this.SelectedIndex = SelectedIndex;
            this.SelectedElement = SelectedElement;
            this.Level = Level;
            this.StatusFilter = Status;
            this.ElementCount = ElementCount;
        }
        public BrowseEventArgs(BrowseAction Action, int SelectedID, string SelectedElement, int SelectedIndex, BrowseLevel Level, int ElementCount)
            : base()
        {
            this.Action = Action;
            this.SelectedID = SelectedID;
            ReturnItemID = 0;
            this.SelectedIndex = SelectedIndex;
            this.SelectedElement = SelectedElement;
            this.Level = Level;
            this.StatusFilter = BrowseStatus.All;
            this.ElementCount = ElementCount;
        }
    }
}
