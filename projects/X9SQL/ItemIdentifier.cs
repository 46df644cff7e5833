/*
 * Holds one item id under one of three kinds (forward, return or credit) and records which kind is
 * current in ItemType. Init writes every slot: the three setters, both constructors and outside
 * callers all go through it. Init treats 0 and -1 as "no id", and a real id clears all three slots
 * and switches ItemType before the matching slot is filled. Readers see a missing id as null
 * through AsNull or as -1 through AsNeg1, and ID reads the slot that ItemType names.
 */
namespace MelsaRia.X9SQL
{
    public class ItemIdentifier
    {

        public long? ForwardItemID
        {
            get { return AsNull(_ForwardItemID); }
            set { Init(EItemType.ForwardItem, value); }
        }
        public long ForwardItemIDAsNeg1
        {
            get { return AsNeg1(_ForwardItemID); }
        }
        public long? ReturnItemID
        {
            get { return AsNull(_ReturnItemID); }
            set { Init(EItemType.ReturnItem, value); }
        }
        public long ReturnItemIDAsNeg1
        {
            get { return AsNeg1(_ReturnItemID); }
        }
        public long? CreditItemID
        {
            get { return AsNull(_CreditItemID); }
            set { Init(EItemType.CreditItem, value); }
        }
        public long CreditItemIDAsNeg1
        {
            get { return AsNeg1(_CreditItemID); }
        }
        /// <summary>
        /// Within this class only Init sets this, and only when it receives a real id; All is never
        /// stored because it becomes ForwardItem.
        /// </summary>
        public EItemType ItemType { get; internal set; }
        public long IDAsNeg1
        {
            get { return AsNeg1(ID); }
        }
        /// <summary>
        /// Any ItemType other than ReturnItem or CreditItem, All included, reads the forward slot;
        /// since a real id clears the other slots first, at most one slot is ever non-null.
        /// </summary>
        public long? ID
        {
            get
            {
                long? nId = null;

                switch (ItemType)
                {
                    case EItemType.ReturnItem:
                        nId = AsNull(ReturnItemID);
                        break;

                    case EItemType.CreditItem:
                        nId = AsNull(CreditItemID);
                        break;

                    default:
                        nId = AsNull(ForwardItemID);
                        break;
                }
                return nId;
            }
        }
        public bool IsSet
        {
            get
            {
                if (ID.HasValue)
                {
                    return true;
                }
                return false;
            }
        }
        public ItemIdentifier(EItemType type, long? id)
        {
            Init(type, id);
        }
        /// <summary>
        /// Init gets null here, so ItemType keeps the enum's default value rather than being set to
        /// ForwardItem.
        /// </summary>
        public ItemIdentifier()
        {
            Init(EItemType.ForwardItem, null);
        }
        /// <summary>
        /// Example: null and 0 give -1, while 42 gives 42.
        /// </summary>
        private long AsNeg1(long? id)
        {
            return id == null || id == 0 ? -1 : id.Value;
        }
        private long? AsNull(long? id)
        {
            if (id != null && (id == -1 || id == 0))
            {
                return null;
            }
            return id;
        }
        private long? _ForwardItemID;
        private long? _ReturnItemID;
        private long? _CreditItemID;
        public void Init(EItemType type, long? id)
        {
            // 0 and -1 mean no id, so Init(CreditItem, 0) behaves exactly like Init(CreditItem,
            // null).
            if (id == -1 || id == 0)
            {
                id = null;
            }
            // Only a real id resets the slots and the type; a null just empties the slot chosen
            // below, so ReturnItemID = null after a forward id leaves ForwardItemID and ItemType
            // unchanged.
            if (id != null)
            {
                _CreditItemID = null;
                _ReturnItemID = null;
                _ForwardItemID = null;
                // All is stored as ForwardItem, matching where the switch below puts the id.
                if (type == EItemType.All)
                {
                    ItemType = EItemType.ForwardItem;
                }
                else
                {
                    ItemType = type;
                }
            }
            switch (type)
            {
                case EItemType.ReturnItem:
                    _ReturnItemID = id;
                    break;
                case EItemType.CreditItem:
                    _CreditItemID = id;
                    break;
                default:
                    _ForwardItemID = id;
                    break;
            }
        }
    }
}
