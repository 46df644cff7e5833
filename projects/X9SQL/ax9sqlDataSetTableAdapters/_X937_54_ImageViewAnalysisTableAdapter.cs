#pragma warning disable 1591

namespace MelsaRia.X9SQL.ax9sqlDataSetTableAdapters {
    public partial class _X937_54_ImageViewAnalysisTableAdapter : global::System.ComponentModel.Component {

        /// <summary>
        ///Insert a row into the data table using the connection and commands in this table adapter.
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "15.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(
                    int ImgDetailID, 
                    global::System.Nullable<byte> GlobalImageQuality, 
                    global::System.Nullable<byte> GlobalImageUsability, 
                    global::System.Nullable<byte> ImageBankSpecificTest, 
                    global::System.Nullable<byte> PartialImage, 
                    global::System.Nullable<byte> ExcessiveImageSkew, 
                    global::System.Nullable<byte> PiggyBackImage, 
                    global::System.Nullable<byte> TooLightTooDark, 
                    global::System.Nullable<byte> StreaksBands, 
                    global::System.Nullable<byte> BelowMinImageSize, 
                    global::System.Nullable<byte> ExceedsMaxImageSize, 
                    global::System.Nullable<byte> Reserved12, 
                    global::System.Nullable<byte> Reserved13, 
                    global::System.Nullable<byte> Reserved14, 
                    global::System.Nullable<byte> Reserved15, 
                    global::System.Nullable<byte> Reserved16, 
                    global::System.Nullable<byte> Reserved17, 
                    global::System.Nullable<byte> Reserved18, 
                    global::System.Nullable<byte> Reserved19, 
                    global::System.Nullable<byte> Reserved20, 
                    global::System.Nullable<byte> Reserved21, 
                    global::System.Nullable<byte> Reserved22, 
                    global::System.Nullable<byte> Reserved23, 
                    global::System.Nullable<byte> Reserved24, 
                    global::System.Nullable<byte> ImageEnabledPOD, 
                    global::System.Nullable<byte> SourceDocumentBad, 
                    global::System.Nullable<byte> DateUsability, 
                    global::System.Nullable<byte> PayeeUsability, 
                    global::System.Nullable<byte> CARUsability, 
                    global::System.Nullable<byte> LARUsability, 
                    global::System.Nullable<byte> SignatureUsability, 
                    global::System.Nullable<byte> PayorNameAddressUsability, 
                    global::System.Nullable<byte> MICRLineUsability, 
                    global::System.Nullable<byte> MemoLineUsability, 
                    global::System.Nullable<byte> PayorBankNameAddressUsability, 
                    global::System.Nullable<byte> PayeeEndorsementUsability, 
                    global::System.Nullable<byte> BOFDEndorsementUsability, 
                    global::System.Nullable<byte> TransitEndorsementUsability, 
                    global::System.Nullable<byte> Reserved39, 
                    global::System.Nullable<byte> Reserved40, 
                    global::System.Nullable<byte> Reserved41, 
                    global::System.Nullable<byte> Reserved42, 
                    global::System.Nullable<byte> Reserved43, 
                    global::System.Nullable<byte> Reserved44, 
                    string UserField, 
                    string Reserved) {
            // Parameters are addressed only by index, never by name, so slot 0 must be the
            // ImgDetailID parameter and each later slot must line up with the argument order
            // below. Reordering either the arguments or the command's parameter collection sends
            // values to the wrong parameters without any error here. ImgDetailID is a plain int,
            // so it is always sent as a value and can never become DBNull.
            this.Adapter.InsertCommand.Parameters[0].Value = ((int)(ImgDetailID));
            // Every nullable byte argument follows the same pattern, with HasValue choosing
            // between the byte itself and DBNull.Value. For example, GlobalImageQuality = 7 puts 7
            // into slot 1, while GlobalImageQuality = null puts DBNull.Value there.
            if ((GlobalImageQuality.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[1].Value = ((byte)(GlobalImageQuality.Value));
            }
            else {
                // An absent value is written as DBNull.Value, the ADO.NET marker for a database
                // NULL, rather than as a C# null.
                this.Adapter.InsertCommand.Parameters[1].Value = global::System.DBNull.Value;
            }
            if ((GlobalImageUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[2].Value = ((byte)(GlobalImageUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            if ((ImageBankSpecificTest.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[3].Value = ((byte)(ImageBankSpecificTest.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[3].Value = global::System.DBNull.Value;
            }
            if ((PartialImage.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[4].Value = ((byte)(PartialImage.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[4].Value = global::System.DBNull.Value;
            }
            if ((ExcessiveImageSkew.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[5].Value = ((byte)(ExcessiveImageSkew.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[5].Value = global::System.DBNull.Value;
            }
            if ((PiggyBackImage.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[6].Value = ((byte)(PiggyBackImage.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((TooLightTooDark.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[7].Value = ((byte)(TooLightTooDark.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((StreaksBands.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[8].Value = ((byte)(StreaksBands.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((BelowMinImageSize.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[9].Value = ((byte)(BelowMinImageSize.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((ExceedsMaxImageSize.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[10].Value = ((byte)(ExceedsMaxImageSize.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[10].Value = global::System.DBNull.Value;
            }
            // Each Reserved name carries a number equal to its argument's 1-based position, so its
            // slot is that number minus one. Reserved12 goes to slot 11 and Reserved13 to slot 12,
            // up to Reserved24 in slot 23.
            if ((Reserved12.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[11].Value = ((byte)(Reserved12.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[11].Value = global::System.DBNull.Value;
            }
            if ((Reserved13.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[12].Value = ((byte)(Reserved13.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((Reserved14.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[13].Value = ((byte)(Reserved14.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[13].Value = global::System.DBNull.Value;
            }
            if ((Reserved15.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[14].Value = ((byte)(Reserved15.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[14].Value = global::System.DBNull.Value;
            }
            if ((Reserved16.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[15].Value = ((byte)(Reserved16.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[15].Value = global::System.DBNull.Value;
            }
            if ((Reserved17.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[16].Value = ((byte)(Reserved17.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[16].Value = global::System.DBNull.Value;
            }
            if ((Reserved18.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[17].Value = ((byte)(Reserved18.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((Reserved19.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[18].Value = ((byte)(Reserved19.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[18].Value = global::System.DBNull.Value;
            }
            if ((Reserved20.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[19].Value = ((byte)(Reserved20.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((Reserved21.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[20].Value = ((byte)(Reserved21.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[20].Value = global::System.DBNull.Value;
            }
            if ((Reserved22.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[21].Value = ((byte)(Reserved22.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[21].Value = global::System.DBNull.Value;
            }
            if ((Reserved23.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[22].Value = ((byte)(Reserved23.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[22].Value = global::System.DBNull.Value;
            }
            if ((Reserved24.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[23].Value = ((byte)(Reserved24.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[23].Value = global::System.DBNull.Value;
            }
            // Slots 24 through 37 take the named bytes in argument order. No range check is
            // applied in this method, so any byte from 0 to 255 is passed through unchanged.
            if ((ImageEnabledPOD.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[24].Value = ((byte)(ImageEnabledPOD.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[24].Value = global::System.DBNull.Value;
            }
            if ((SourceDocumentBad.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[25].Value = ((byte)(SourceDocumentBad.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((DateUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[26].Value = ((byte)(DateUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((PayeeUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[27].Value = ((byte)(PayeeUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[27].Value = global::System.DBNull.Value;
            }
            if ((CARUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[28].Value = ((byte)(CARUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[28].Value = global::System.DBNull.Value;
            }
            if ((LARUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[29].Value = ((byte)(LARUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[29].Value = global::System.DBNull.Value;
            }
            if ((SignatureUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[30].Value = ((byte)(SignatureUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[30].Value = global::System.DBNull.Value;
            }
            if ((PayorNameAddressUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[31].Value = ((byte)(PayorNameAddressUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[31].Value = global::System.DBNull.Value;
            }
            if ((MICRLineUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[32].Value = ((byte)(MICRLineUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[32].Value = global::System.DBNull.Value;
            }
            if ((MemoLineUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[33].Value = ((byte)(MemoLineUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[33].Value = global::System.DBNull.Value;
            }
            if ((PayorBankNameAddressUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[34].Value = ((byte)(PayorBankNameAddressUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[34].Value = global::System.DBNull.Value;
            }
            if ((PayeeEndorsementUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[35].Value = ((byte)(PayeeEndorsementUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[35].Value = global::System.DBNull.Value;
            }
            if ((BOFDEndorsementUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[36].Value = ((byte)(BOFDEndorsementUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[36].Value = global::System.DBNull.Value;
            }
            if ((TransitEndorsementUsability.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[37].Value = ((byte)(TransitEndorsementUsability.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[37].Value = global::System.DBNull.Value;
            }
            // The second Reserved run keeps the same numbering rule. Reserved39 goes to slot 38
            // and Reserved44 to slot 43, so slot 38 follows straight after
            // TransitEndorsementUsability in slot 37.
            if ((Reserved39.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[38].Value = ((byte)(Reserved39.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[38].Value = global::System.DBNull.Value;
            }
            if ((Reserved40.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[39].Value = ((byte)(Reserved40.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[39].Value = global::System.DBNull.Value;
            }
            if ((Reserved41.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[40].Value = ((byte)(Reserved41.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[40].Value = global::System.DBNull.Value;
            }
            if ((Reserved42.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[41].Value = ((byte)(Reserved42.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[41].Value = global::System.DBNull.Value;
            }
            if ((Reserved43.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[42].Value = ((byte)(Reserved43.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[42].Value = global::System.DBNull.Value;
            }
            if ((Reserved44.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[43].Value = ((byte)(Reserved44.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[43].Value = global::System.DBNull.Value;
            }
            // Strings are tested against null instead of HasValue. A null becomes DBNull.Value,
            // while any other string, including an empty one, is sent exactly as given, with no
            // trimming and no length check in this method.
            if ((UserField == null)) {
                this.Adapter.InsertCommand.Parameters[44].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[44].Value = ((string)(UserField));
            }
            // Reserved is the last argument and fills slot 45, so the command needs at least 46
            // parameters. With fewer, this indexer throws before any SQL runs, and the slots
            // already assigned keep their new values.
            if ((Reserved == null)) {
                this.Adapter.InsertCommand.Parameters[45].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[45].Value = ((string)(Reserved));
            }
            // The state is captured before any Open call so the finally block can tell whether
            // this method opened the connection. Reading it after opening would always see Open,
            // and a connection opened here would then stay open.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            // ConnectionState is a flags enum, so Open is tested with a mask rather than with
            // equality. For Closed, 0 & Open is 0, so Open() runs. For Open|Executing, 1|4 = 5 and
            // 5 & 1 = 1, so the connection is left as it is.
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                // If Open throws, no try block is active yet, so the exception goes straight to
                // the caller. The parameter values written above stay on the shared command until
                // the next Insert overwrites them.
                this.Adapter.InsertCommand.Connection.Open();
            }
            // returnValue is only assigned inside the try, so the method returns normally only
            // when ExecuteNonQuery succeeds. Any exception from it propagates to the caller after
            // the finally block has run.
            int returnValue;
            try {
                // ExecuteNonQuery runs the insert once and returns the provider's affected-row
                // count, which the method passes back unchanged. What that count is depends on the
                // command text held by the adapter.
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                // Only a connection that was exactly Closed on entry is closed here. A caller that
                // opened the connection itself, for example to reuse it across several Insert
                // calls, keeps it open. This close runs even when the insert throws, so a
                // connection opened by this method is not left open after a failure.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            // The result is the row count from ExecuteNonQuery, not a key of the new row. The
            // method reads back no value that the database assigns to that row.
            return returnValue;
        }
    }
}

#pragma warning restore 1591
