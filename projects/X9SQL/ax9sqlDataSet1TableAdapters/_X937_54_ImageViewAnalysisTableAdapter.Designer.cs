namespace MelsaRia.X9SQL.ax9sqlDataSet1TableAdapters {
    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    public partial class _X937_54_ImageViewAnalysisTableAdapter : global::System.ComponentModel.Component {
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "15.0.0.0")]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(int ImgDetailID, global::System.Nullable<byte> GlobalImageQuality, global::System.Nullable<byte> GlobalImageUsability, global::System.Nullable<byte> ImageBankSpecificTest, global::System.Nullable<byte> PartialImage, global::System.Nullable<byte> ExcessiveImageSkew, global::System.Nullable<byte> PiggyBackImage, global::System.Nullable<byte> TooLightTooDark, global::System.Nullable<byte> StreaksBands, global::System.Nullable<byte> BelowMinImageSize, global::System.Nullable<byte> ExceedsMaxImageSize, global::System.Nullable<byte> Reserved12, global::System.Nullable<byte> Reserved13, global::System.Nullable<byte> Reserved14, global::System.Nullable<byte> Reserved15, global::System.Nullable<byte> Reserved16, global::System.Nullable<byte> Reserved17, global::System.Nullable<byte> Reserved18, global::System.Nullable<byte> Reserved19, global::System.Nullable<byte> Reserved20, global::System.Nullable<byte> Reserved21, global::System.Nullable<byte> Reserved22, global::System.Nullable<byte> Reserved23, global::System.Nullable<byte> Reserved24, global::System.Nullable<byte> ImageEnabledPOD, global::System.Nullable<byte> SourceDocumentBad, global::System.Nullable<byte> DateUsability, global::System.Nullable<byte> PayeeUsability, global::System.Nullable<byte> CARUsability, global::System.Nullable<byte> LARUsability, global::System.Nullable<byte> SignatureUsability, global::System.Nullable<byte> PayorNameAddressUsability, global::System.Nullable<byte> MICRLineUsability, global::System.Nullable<byte> MemoLineUsability, global::System.Nullable<byte> PayorBankNameAddressUsability, global::System.Nullable<byte> PayeeEndorsementUsability, global::System.Nullable<byte> BOFDEndorsementUsability, global::System.Nullable<byte> TransitEndorsementUsability, global::System.Nullable<byte> Reserved39, global::System.Nullable<byte> Reserved40, global::System.Nullable<byte> Reserved41, global::System.Nullable<byte> Reserved42, global::System.Nullable<byte> Reserved43, global::System.Nullable<byte> Reserved44, string UserField, string Reserved) {
            ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[0])).Value = ((int)(ImgDetailID));
            if ((GlobalImageQuality.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = ((byte)(GlobalImageQuality.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[1])).Value = global::System.DBNull.Value;
            }
            if ((GlobalImageUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = ((byte)(GlobalImageUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[2])).Value = global::System.DBNull.Value;
            }
            if ((ImageBankSpecificTest.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = ((byte)(ImageBankSpecificTest.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[3])).Value = global::System.DBNull.Value;
            }
            if ((PartialImage.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = ((byte)(PartialImage.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[4])).Value = global::System.DBNull.Value;
            }
            if ((ExcessiveImageSkew.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = ((byte)(ExcessiveImageSkew.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[5])).Value = global::System.DBNull.Value;
            }
            if ((PiggyBackImage.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[6])).Value = ((byte)(PiggyBackImage.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[6])).Value = global::System.DBNull.Value;
            }
            if ((TooLightTooDark.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[7])).Value = ((byte)(TooLightTooDark.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[7])).Value = global::System.DBNull.Value;
            }
            if ((StreaksBands.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[8])).Value = ((byte)(StreaksBands.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[8])).Value = global::System.DBNull.Value;
            }
            if ((BelowMinImageSize.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[9])).Value = ((byte)(BelowMinImageSize.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[9])).Value = global::System.DBNull.Value;
            }
            if ((ExceedsMaxImageSize.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[10])).Value = ((byte)(ExceedsMaxImageSize.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[10])).Value = global::System.DBNull.Value;
            }
            if ((Reserved12.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[11])).Value = ((byte)(Reserved12.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[11])).Value = global::System.DBNull.Value;
            }
            if ((Reserved13.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[12])).Value = ((byte)(Reserved13.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[12])).Value = global::System.DBNull.Value;
            }
            if ((Reserved14.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[13])).Value = ((byte)(Reserved14.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[13])).Value = global::System.DBNull.Value;
            }
            if ((Reserved15.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[14])).Value = ((byte)(Reserved15.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[14])).Value = global::System.DBNull.Value;
            }
            if ((Reserved16.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[15])).Value = ((byte)(Reserved16.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[15])).Value = global::System.DBNull.Value;
            }
            if ((Reserved17.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[16])).Value = ((byte)(Reserved17.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[16])).Value = global::System.DBNull.Value;
            }
            if ((Reserved18.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[17])).Value = ((byte)(Reserved18.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[17])).Value = global::System.DBNull.Value;
            }
            if ((Reserved19.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[18])).Value = ((byte)(Reserved19.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[18])).Value = global::System.DBNull.Value;
            }
            if ((Reserved20.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[19])).Value = ((byte)(Reserved20.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[19])).Value = global::System.DBNull.Value;
            }
            if ((Reserved21.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[20])).Value = ((byte)(Reserved21.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[20])).Value = global::System.DBNull.Value;
            }
            if ((Reserved22.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[21])).Value = ((byte)(Reserved22.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[21])).Value = global::System.DBNull.Value;
            }
            if ((Reserved23.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[22])).Value = ((byte)(Reserved23.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[22])).Value = global::System.DBNull.Value;
            }
            if ((Reserved24.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[23])).Value = ((byte)(Reserved24.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[23])).Value = global::System.DBNull.Value;
            }
            if ((ImageEnabledPOD.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[24])).Value = ((byte)(ImageEnabledPOD.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[24])).Value = global::System.DBNull.Value;
            }
            if ((SourceDocumentBad.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[25])).Value = ((byte)(SourceDocumentBad.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[25])).Value = global::System.DBNull.Value;
            }
            if ((DateUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[26])).Value = ((byte)(DateUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[26])).Value = global::System.DBNull.Value;
            }
            if ((PayeeUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[27])).Value = ((byte)(PayeeUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[27])).Value = global::System.DBNull.Value;
            }
            if ((CARUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[28])).Value = ((byte)(CARUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[28])).Value = global::System.DBNull.Value;
            }
            if ((LARUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[29])).Value = ((byte)(LARUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[29])).Value = global::System.DBNull.Value;
            }
            if ((SignatureUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[30])).Value = ((byte)(SignatureUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[30])).Value = global::System.DBNull.Value;
            }
            if ((PayorNameAddressUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[31])).Value = ((byte)(PayorNameAddressUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[31])).Value = global::System.DBNull.Value;
            }
            if ((MICRLineUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[32])).Value = ((byte)(MICRLineUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[32])).Value = global::System.DBNull.Value;
            }
            if ((MemoLineUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[33])).Value = ((byte)(MemoLineUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[33])).Value = global::System.DBNull.Value;
            }
            if ((PayorBankNameAddressUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[34])).Value = ((byte)(PayorBankNameAddressUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[34])).Value = global::System.DBNull.Value;
            }
            if ((PayeeEndorsementUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[35])).Value = ((byte)(PayeeEndorsementUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[35])).Value = global::System.DBNull.Value;
            }
            if ((BOFDEndorsementUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[36])).Value = ((byte)(BOFDEndorsementUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[36])).Value = global::System.DBNull.Value;
            }
            if ((TransitEndorsementUsability.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[37])).Value = ((byte)(TransitEndorsementUsability.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[37])).Value = global::System.DBNull.Value;
            }
            if ((Reserved39.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[38])).Value = ((byte)(Reserved39.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[38])).Value = global::System.DBNull.Value;
            }
            if ((Reserved40.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[39])).Value = ((byte)(Reserved40.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[39])).Value = global::System.DBNull.Value;
            }
            if ((Reserved41.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[40])).Value = ((byte)(Reserved41.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[40])).Value = global::System.DBNull.Value;
            }
            if ((Reserved42.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[41])).Value = ((byte)(Reserved42.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[41])).Value = global::System.DBNull.Value;
            }
            if ((Reserved43.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[42])).Value = ((byte)(Reserved43.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[42])).Value = global::System.DBNull.Value;
            }
            if ((Reserved44.HasValue == true)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[43])).Value = ((byte)(Reserved44.Value));
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[43])).Value = global::System.DBNull.Value;
            }
            if ((UserField == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[44])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[44])).Value = ((string)(UserField));
            }
            if ((Reserved == null)) {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[45])).Value = global::System.DBNull.Value;
            }
            else {
                ((global::System.Data.SqlClient.SqlParameter)(this.Adapter.InsertCommand.Parameters[45])).Value = ((string)(Reserved));
            }
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            return returnValue;
        }
    }
}

#pragma warning restore 1591
