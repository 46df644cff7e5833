/*
 * Models an image view data record: a fixed-width header followed by three length-prefixed
 * variable blocks, one each for the image reference key, the digital signature and the image data.
 * Each block is kept as a length, a file position and a hash. Parse walks the raw buffer and
 * records where each block sits in the file. PopulateFromDB can read those bytes back by that
 * position, and Write puts each held buffer straight after its length field. Save wraps the base
 * save between PreSave, which fills the duplicate-check and numeric-hash parameters, and PostSave,
 * which reinterprets one database error code.
 */
using MelsaRia.Tools.Extensions;
using MelsaRia.X9SQL.Export;
using MelsaRia.X9SQL.Utils;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace MelsaRia.X9SQL.ICL
{
	public class X937Record52 : BaseRecord
	{
		private bool m_bIsDuplicateImage;

		private byte[] m_arImageBuffer;

		private byte[] m_arDigSigBuffer;

		private byte[] m_arImageKeyBuffer;

		/// <summary>
		/// Text form of m_arImageKeyBuffer, built in PopulateFromDB. Write emits this string rather
		/// than the raw key bytes.
		/// </summary>
		private string m_strImageKey;

		/// <summary>
		/// False after construction. PopulateFromDB reads the variable blocks from the file only
		/// when this is true and a stream is passed.
		/// </summary>
		public bool RetrieveVariableLengthData { get; set; }

		public bool IsFrontImage { get; set; }

		public X9SQLField ImgDetailID => m_arFields[0];

		public X9SQLField RecordType => m_arFields[1];

		public X9SQLField ECEInstitutionRoutingNumber => m_arFields[3];

		public X9SQLField BundleBusinessDate => m_arFields[4];

		public X9SQLField CycleNumber => m_arFields[5];

		public X9SQLField ECEInstitutionItemSequenceNumber => m_arFields[6];

		public X9SQLField SecurityOriginatorName => m_arFields[7];

		public X9SQLField SecurityAuthenticatorName => m_arFields[8];

		public X9SQLField SecurityKeyName => m_arFields[9];

		public X9SQLField ClippingOrigin => m_arFields[10];

		public X9SQLField ClippingCoordinateh1 => m_arFields[11];

		public X9SQLField ClippingCoordinateh2 => m_arFields[12];

		public X9SQLField ClippingCoordinatev1 => m_arFields[13];

		public X9SQLField ClippingCoordinatev2 => m_arFields[14];

		public X9SQLField ImageReferenceKeyLength => m_arFields[15];

		public X9SQLField ImageReferenceKeyIndex => m_arFields[16];

		public X9SQLField ImageReferenceHash => m_arFields[17];

		public X9SQLField DigitalSignatureLength => m_arFields[18];

		public X9SQLField DigitalSignatureIndex => m_arFields[19];

		public X9SQLField DigitalSignatureHash => m_arFields[20];

		public X9SQLField ImageDataLength => m_arFields[21];

		public X9SQLField ImageDataIndex => m_arFields[22];

		public X9SQLField ImageDataHash => m_arFields[23];

		public X9SQLField IXImageDataHash => m_arFields[24];

		public bool IsDuplicateImage => m_bIsDuplicateImage;

		public override X937RecordType Type => X937RecordType.X937Record52;

		public override int FieldCount => 25;

		public byte[] ImageData
		{
			get
			{
				return m_arImageBuffer;
			}
			set
			{
				m_arImageBuffer = value;
			}
		}

		public byte[] DigitalSignatureData => m_arDigSigBuffer;

		public byte[] ImageReferenceKey => m_arImageKeyBuffer;

		public X937Record52()
		{
			RetrieveVariableLengthData = false;
			m_strRecType = "52";
			m_strTableName = "_X937_52_ImageViewData";
			m_strIDName = "";
			IsFrontImage = true;
			// Slot 2 (@Length) has no property; Parse fills it from the record length. The
			// positive fixed widths sum to 117 bytes. Each width -1 index field gets its size from
			// the length field just before it, so the key, signature and image bytes each follow
			// their own length field.
			m_arFields = new X9SQLField[25]
			{
				new X9SQLField(bFixed: false, "N", bRequired: true, "@ImgDetailID", SqlDbType.Int),
				new X9SQLField(2, "N", bRequired: true, "Record Type", SqlDbType.VarChar),
				new X9SQLField(bFixed: false, "N", bRequired: true, "@Length", SqlDbType.Int),
				new X9SQLField(9, "N", bRequired: true, "@RoutingNum", SqlDbType.VarChar),
				new X9SQLField(8, "N", bRequired: true, "@BundleBusinessDt", SqlDbType.SmallDateTime),
				new X9SQLField(2, "AN", bRequired: false, "@CycleNum", SqlDbType.VarChar),
				new X9SQLField(15, "NB", bRequired: true, "@SeqNum", SqlDbType.VarChar),
				new X9SQLField(16, "ANS", bRequired: false, "@OriginatorName", SqlDbType.VarChar),
				new X9SQLField(16, "ANS", bRequired: false, "@AuthenticatorName", SqlDbType.VarChar),
				new X9SQLField(16, "ANS", bRequired: false, "@KeyName", SqlDbType.VarChar),
				new X9SQLField(1, "NB", bRequired: true, "@ClippingOrigin", SqlDbType.VarChar),
				new X9SQLField(4, "N", bRequired: false, "@CoordinateH1", SqlDbType.Int),
				new X9SQLField(4, "N", bRequired: false, "@CorrdinateH2", SqlDbType.Int),
				new X9SQLField(4, "N", bRequired: false, "@CoordinateV1", SqlDbType.Int),
				new X9SQLField(4, "N", bRequired: false, "@CoordinateV2", SqlDbType.Int),
				new X9SQLField(4, "NB-LEFT", bRequired: true, "@ImageKeyLength", SqlDbType.Int),
				new X9SQLField(-1, "X", bRequired: false, "@ImageKeyIndex", SqlDbType.BigInt),
				new X9SQLField(bFixed: false, "HASH", bRequired: true, "@ImageKeyHash", SqlDbType.VarChar),
				new X9SQLField(5, "NB-LEFT", bRequired: true, "@DigitalSigLength", SqlDbType.Int),
				new X9SQLField(-1, "X", bRequired: false, "@DigitalSigIndex", SqlDbType.BigInt),
				new X9SQLField(bFixed: false, "HASH", bRequired: true, "@DigitalSigHash", SqlDbType.VarChar),
				new X9SQLField(7, "NB-LEFT", bRequired: true, "@ImageDataLength", SqlDbType.Int),
				new X9SQLField(-1, "X", bRequired: false, "@ImageDataIndex", SqlDbType.BigInt),
				new X9SQLField(bFixed: false, "HASH", bRequired: true, "@ImageDataHash", SqlDbType.VarChar),
				new X9SQLField(bFixed: false, "", bRequired: true, "@IXImageDataHash", SqlDbType.BigInt)
			};
			m_arMiscParams = new X9SQLField[1]
			{
				new X9SQLField(bFixed: false, "PARAM", bRequired: true, "@CheckForDup", SqlDbType.Bit)
			};
		}

		/// <summary>
		/// Fields go out in array order, and a block is written right after its length field. For
		/// example, an image length of 0025000 puts 25000 image bytes straight after those seven
		/// digits. A block is skipped when its length is 0 or its buffer is null.
		/// </summary>
		public override void Write(MyBinaryWriter wrt, ExportOptions o)
		{
			wrt.BeginRecord();
			for (int i = 0; i < FieldCount; i++)
			{
				X9SQLField field = m_arFields[i];
				if (field.IsX937Field)
				{
					field.Write(wrt, o);
					switch (field.Label)
					{
					case "@ImageDataLength":
						if (Convert.ToInt32(field.Data) > 0 && m_arImageBuffer != null)
						{
							wrt.Write(m_arImageBuffer);
						}
						break;
					case "@DigitalSigLength":
						if (Convert.ToInt32(field.Data) > 0 && m_arDigSigBuffer != null)
						{
							wrt.Write(m_arDigSigBuffer);
						}
						break;
					case "@ImageKeyLength":
						if (Convert.ToInt32(field.Data) > 0 && m_arImageKeyBuffer != null)
						{
							wrt.Write(m_strImageKey);
						}
						break;
					}
				}
			}
			wrt.EndRecord();
		}

		public override bool Valid(int idx)
		{
			return true;
		}

		internal override void PreSave()
		{
			string strVal = "0";
			if (LoadOptions.CheckForDuplicateImages)
			{
				strVal = "1";
			}
			if (!IsFrontImage)
			{
				strVal = "0";
			}
			m_arMiscParams[0].Data = strVal;
			string imageHash = ImageDataHash.Data;
			if (!string.IsNullOrEmpty(imageHash))
			{
				IXImageDataHash.Data = imageHash.RemoveNonNumerics().Left(18);
			}
		}

		/// <summary>
		/// Error code 90 from the base save is turned into success: the message is cleared and
		/// IsDuplicateImage is set. Any other code leaves bRet as the base save returned it.
		/// </summary>
		private void PostSave(ref bool bRet)
		{
			if (DBErrorCode == 90)
			{
				bRet = true;
				m_strErrorMessage = "";
				m_bIsDuplicateImage = true;
			}
		}

		public override bool Save()
		{
			return Save(null, null);
		}

		/// <summary>
		/// PreSave must run first so the parameters hold current values. PostSave runs last because
		/// it reads the DBErrorCode left by the base save.
		/// </summary>
		public override bool Save(SqlConnection sqlConn, SqlTransaction sqlTrans)
		{
			PreSave();
			bool bRet = base.Save(sqlConn, sqlTrans);
			PostSave(ref bRet);
			return bRet;
		}

		/// <summary>
		/// The index fields hold the file positions that Parse recorded. Together with the stored
		/// lengths they locate each block in fsX937.
		/// </summary>
		public override bool PopulateFromDB(SqlDataReader rdr, int nOffsetIndex, FileStream fsX937, string strDBConn)
		{
			bool result = base.PopulateFromDB(rdr, nOffsetIndex, fsX937, strDBConn);
			if (fsX937 != null && RetrieveVariableLengthData)
			{
				if (Convert.ToInt32(ImageDataLength.DisplayFormattedData()) > 0)
				{
					m_arImageBuffer = X9File.GetVariableLengthDataFromFile(fsX937, Convert.ToInt32(ImageDataIndex.Data), Convert.ToInt32(ImageDataLength.Data));
				}
				if (Convert.ToInt32(DigitalSignatureLength.DisplayFormattedData()) > 0)
				{
					m_arDigSigBuffer = X9File.GetVariableLengthDataFromFile(fsX937, Convert.ToInt32(DigitalSignatureIndex.Data), Convert.ToInt32(DigitalSignatureLength.Data));
				}
				if (Convert.ToInt32(ImageReferenceKeyLength.DisplayFormattedData()) > 0)
				{
					m_arImageKeyBuffer = X9File.GetVariableLengthDataFromFile(fsX937, Convert.ToInt32(ImageReferenceKeyIndex.Data), Convert.ToInt32(ImageReferenceKeyLength.Data));
					m_strImageKey = ConvertToString(m_arImageKeyBuffer);
				}
			}
			return result;
		}

		/// <summary>
		/// offset counts the bytes consumed from buf, and each field's absolute position is
		/// RecordStartPosition plus offset. For an index field, the preceding length text is
		/// parsed. If it is positive, the index field stores its own position, the hash field after
		/// it is filled from that many bytes, and offset skips past them. For example, a key length
		/// of "0012" hashes 12 bytes and advances offset by 12.
		/// </summary>
		public override void Parse(byte[] buf, int length, Encoding enc)
		{
			int offset = 0;
			m_arFields[2].Data = length.ToString();
			for (int i = 0; i < FieldCount; i++)
			{
				int fieldLength = 0;
				if (!m_arFields[i].IsX937Field)
				{
					continue;
				}
				m_arFields[i].StartPositionInFile = RecordStartPosition + offset;
				switch (i)
				{
				default:
					fieldLength = FieldLength(i);
					m_arFields[i].Data = enc.GetString(buf, offset, fieldLength);
					break;
				case 16:
					if (!Valid(15))
					{
						break;
					}
					// A blank or non-numeric length makes int.Parse throw before fieldLength is
					// assigned, so it stays 0 and nothing is skipped. If the hash step throws
					// instead, fieldLength is already set and offset still moves past the block.
					try
					{
						if ((fieldLength = int.Parse(m_arFields[15].Data)) > 0)
						{
							m_arFields[i].Data = m_arFields[i].StartPositionInFile.ToString();
							GetVariableLengthHashValue(17, buf, fieldLength, offset);
						}
					}
					catch (Exception)
					{
					}
					break;
				case 19:
					if (!Valid(18))
					{
						break;
					}
					try
					{
						if ((fieldLength = int.Parse(m_arFields[18].Data)) > 0)
						{
							m_arFields[i].Data = m_arFields[i].StartPositionInFile.ToString();
							GetVariableLengthHashValue(20, buf, fieldLength, offset);
						}
					}
					catch (Exception)
					{
					}
					break;
				case 22:
					if (!Valid(21))
					{
						break;
					}
					try
					{
						if ((fieldLength = int.Parse(m_arFields[21].Data)) > 0)
						{
							m_arFields[i].Data = m_arFields[i].StartPositionInFile.ToString();
							GetVariableLengthHashValue(23, buf, fieldLength, offset);
						}
					}
					catch (Exception ex)
					{
						ex.Message.ToString();
					}
					break;
				case 0:
					break;
				}
				offset += fieldLength;
			}
		}
	}
}
