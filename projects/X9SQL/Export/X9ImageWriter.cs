/*
 * Cuts an embedded image out of an X9.37 file on disk by byte offset and length, decodes it with
 * System.Drawing, and saves it in the requested format, optionally resized. WriteImageFiles looks
 * up an item's source file and its front and rear offsets with X9Query, then calls WriteImageFile
 * once for each side. WriteJPEGFile re-encodes an in-memory buffer as JPEG, while WriteTiffFile
 * writes a buffer's bytes unchanged.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Resources;
using System.Xml.Serialization;

using MelsaRia.X9SQL.Utils;
using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.ICL;

namespace MelsaRia.X9SQL.Export
{
    public class X9ImageWriter
    {
        /// <param name="strSourceDirectory">Directory containing file that contains embedded image</param>
        /// <param name="strSourceFileName">File that contains embedded image</param>
        /// <param name="nStartIndex">Start address of image data</param>
        /// <param name="nLength">Length of embedded image data</param>
        /// <param name="eFormat">Output image format</param>
        /// <param name="strOutputDirectory">Output directory</param>
        /// <param name="strOutputFileName">Output filename - if no filename is specified a filename will be generated from the timestamp, start index and length</param>
        public static string WriteImageFile(
            string strSourceDirectory,
            string strSourceFileName,
            int nStartIndex,
            int nLength,
            ImageFormatType eFormat,
            string strOutputDirectory,
            string strOutputFileName
            )
        {
            // Passes -1 for both dimensions, so the image is saved at its original size.
            return WriteImageFile(
                strSourceDirectory,
                strSourceFileName,
                nStartIndex,
                nLength,
                eFormat,
                strOutputDirectory,
                strOutputFileName,
                -1,
                -1);
        }
        /// <summary>
        /// Returns the full path of the written image. Every failure is thrown after any open
        /// streams are closed.
        /// </summary>
        public static string WriteImageFile(
            string strSourceDirectory, 
            string strSourceFileName, 
            int nStartIndex, 
            int nLength, 
            ImageFormatType eFormat, 
            string strOutputDirectory, 
            string strOutputFileName,
            int nWidthInPixels,
            int nHeightInPixels
            )
        {
            FileStream imageWriterFile = null;
            FileStream sourceFile = null;
            string strReturn = "";
            string strWorking = "";
            string strWork = "";
            string strFormat = "";

            try
            {
                // A missing directory or file name is reported as the source not being recorded in
                // the database.
                if ( string.IsNullOrEmpty(strSourceDirectory) || string.IsNullOrEmpty(strSourceFileName) ) 
                    throw new Exception(string.Format("X9 Source file does not exist in the database. {0}", strWork));

                strWork = Path.Combine(strSourceDirectory, strSourceFileName);
                if (!File.Exists(strWork))
                    throw new Exception(string.Format("X9 Source file does not exist. {0}", strWork));

                #region Determine Format
                // Chooses the extension used for generated or extension-less output names. GIF,
                // PNG and JPEG map to gif, png and jpg, and any other value falls back to tif.
                switch (eFormat)
                {
                    case ImageFormatType.GIF:
                        {
                            strFormat = "gif";
                            break;
                        }
                    case ImageFormatType.PNG:
                        {
                            strFormat = "png";
                            break;
                        }
                    case ImageFormatType.JPEG:
                        {
                            strFormat = "jpg";
                            break;
                        }
                    default:
                        {
                            strFormat = "tif";
                            break;
                        }
                }
                #endregion

                #region Validate Parameters
                // Negative values throw; a zero start index or zero length passes these checks.
                if (nStartIndex < 0)
                {
                    throw new Exception("Invalid Start Index parameter.  The value must be greater than 0.  It was " + nStartIndex.ToString() + ".");
                }
                if (nLength < 0)
                {
                    throw new Exception("Invalid Length parameter.  The value must be greater than 0.  It was " + nLength.ToString() + ".");
                }
                #endregion

                #region Determine Source File
                if (!Directory.Exists(strSourceDirectory))
                {
                    throw new Exception("Source X937 directory (" + strSourceDirectory + ") does not exist or is inaccessible.");
                }
                strWork = Path.Combine(strSourceDirectory, strSourceFileName);
                if (!File.Exists(strWork))
                {
                    throw new Exception("Source X937 file (" + strWork + ") does not exist or is inaccessible.");
                }
                #endregion

                #region Determine Target File
                // A missing output directory does not fail; the process's current directory is
                // used instead.
                if (!Directory.Exists(strOutputDirectory))
                {
                    strOutputDirectory = Environment.CurrentDirectory;
                }
                // Only an exactly empty name triggers a generated one, built from ticks, start and
                // length with no separators. For example, ticks T, start 120, length 45 and JPEG
                // give T12045.jpg.
                if (strOutputFileName == string.Empty)
                {
                    strOutputFileName = DateTime.Now.Ticks.ToString() + nStartIndex.ToString() + nLength.ToString() + "." + strFormat;
                }
                else
                {
                    // A name without an extension gets the format's extension. A name that already
                    // has one keeps it, even when it does not match the format.
                    if (Path.GetExtension(strOutputFileName) == string.Empty)
                    {
                        strOutputFileName = strOutputFileName + "." + strFormat;
                    }
                }
                #endregion
                strWorking = Path.Combine(strOutputDirectory, strOutputFileName);

                // The source is opened read-only and closed as soon as the image bytes are read,
                // before any decoding.
                sourceFile = new FileStream(strWork, FileMode.Open, FileAccess.Read);

                byte[] imageBuf = X9File.GetVariableLengthDataFromFile(sourceFile, nStartIndex, nLength);

                sourceFile.Close();

                // A null buffer from GetVariableLengthDataFromFile means nothing could be read at
                // that offset and length.
                if (imageBuf == null)
                    throw new Exception("No image found in source file.");

                MemoryStream memStream = new MemoryStream(imageBuf, 0, imageBuf.Length);
                Image image = null;
                try
                {
                    // Decoding failures are rethrown with the original exception kept as the inner
                    // exception.
                    image = Image.FromStream(memStream);

                }
                catch (Exception e)
                {
                    throw new Exception("Exception generated during byte array image conversion.  Check inner exception for more details.", e);
                }

                ImageFormat imageType;
                // Same mapping as the extension switch above, so a name's extension and the saved
                // encoding agree unless the caller supplied another extension.
                switch (eFormat)
                {
                    case ImageFormatType.GIF:
                        {
                            imageType = ImageFormat.Gif;
                            break;
                        }
                    case ImageFormatType.PNG:
                        {
                            imageType = ImageFormat.Png;
                            break;
                        }
                    case ImageFormatType.JPEG:
                        {
                            imageType = ImageFormat.Jpeg;
                            break;
                        }
                    default:
                        {
                            imageType = ImageFormat.Tiff;
                            break;
                        }
                }

                try
                {
                    // The full-size image is always saved first. When a size is requested, the
                    // thumbnail is then saved over the same path.
                    imageWriterFile = new FileStream(strWorking, FileMode.Create, FileAccess.Write);
                    image.Save(imageWriterFile, imageType);
                    imageWriterFile.Close();
                    if (nWidthInPixels > 0 || nHeightInPixels > 0)
                    {
                        // keep the aspect ratio when only one dimension is given
                        if (nWidthInPixels < 1 || nHeightInPixels < 1)
                        {
                            decimal aspectRatio = Convert.ToDecimal(image.Width) / Convert.ToDecimal(image.Height);
                            if (nWidthInPixels < 1)
                                nWidthInPixels = Convert.ToInt32(nHeightInPixels * aspectRatio);
                            else
                                nHeightInPixels = Convert.ToInt32(nWidthInPixels / aspectRatio);
                        }
                        image.GetThumbnailImage(nWidthInPixels, nHeightInPixels, null, IntPtr.Zero).Save(strWorking, imageType);
                    }
                }
                catch
                {
                    throw;
                }
                // The path is returned only when the file exists after saving.
                if (File.Exists(strWorking))
                {
                    strReturn = strWorking;
                }
                else
                {
                    throw new Exception("Not able to generate image file (" + strWorking + ".");
                }
            }

            catch (Exception e)
            {
                // Streams still open are closed before the exception is rethrown, and the caller
                // never receives a path.
                if (sourceFile != null)
                {
                    sourceFile.Close();
                }
                if (imageWriterFile != null)
                {
                    imageWriterFile.Close();
                }
                strReturn = "";
                throw (e);
            }
            return strReturn;
        }

        /// <summary>
        /// Decodes the buffer and re-encodes it as JPEG. An error before the output stream opens,
        /// such as an undecodable or null buffer, returns false instead of throwing.
        /// </summary>
        public static bool WriteJPEGFile(byte[] buf, string strTargetFile)
        {
            bool bRetVal = false;
            FileStream outputFile = null;
            try
            {
                Image image = Image.FromStream(new MemoryStream(buf, 0, buf.Length));

                outputFile = new FileStream(strTargetFile, FileMode.Create, FileAccess.Write);
                image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                outputFile.Close();
                if (File.Exists(strTargetFile))
                {
                    bRetVal = true;
                }
            }
            catch (Exception e)
            {
                if (outputFile != null)
                {
                    outputFile.Close();
                    throw (e);
                }
            }
            return (bRetVal);
        }

        /// <summary>
        /// Writes the buffer's bytes as they are, without decoding, so the content is not checked
        /// to be a TIFF. A failure to open the file returns false, while a failure during the write
        /// is rethrown.
        /// </summary>
        public static bool WriteTiffFile(byte[] buf, string strTargetTiffFile)
        {
            bool bRetVal = false;
            FileStream outputFile = null;
            try
            {
                outputFile = new FileStream(strTargetTiffFile, FileMode.Create, FileAccess.Write);
                outputFile.Write(buf, 0, buf.Length);
                outputFile.Close();
                if (File.Exists(strTargetTiffFile))
                {
                    bRetVal = true;
                }
            }
            catch (Exception e)
            {
                if (outputFile != null)
                {
                    outputFile.Close();
                    throw (e);
                }
            }
            return (bRetVal);
        }

        /// <summary>
        /// Writes the Front and Rear images from the database into the local directory
        /// </summary>
        public static void WriteImageFiles(
            string strConnection,
            int nItemID,
            int nReturnItemID,
            ImageFormatType eFormat, 
            string strOutputDirectory,
            string strOutputFrontFileName,
            string strOutputRearFileName,
            int nWidthInPixels,
            int nHeightInPixels
            )
        {
            // Try to load data from provided connection
            X9Query q = new X9Query(strConnection);
            // The item id and the return item id are both passed to the lookup. A null result
            // means there is no image detail, and it stops the method before any file is written.
            ImageDetail d = q.GetImageDetail(nItemID, nReturnItemID);

            // Throw an exception if there's no data to create an image with
            if (d == null)
                throw new Exception(string.Format("Item, {0}, is not in the database", nItemID));

            // build both front and rear images
            X9ImageWriter.WriteImageFile(
                d.FileURL,
                d.FileName,
                (int)d.FrontImageDataIndex.Value,
                d.FrontImageDataLength.Value,
                eFormat,
                strOutputDirectory,
                strOutputFrontFileName,
                nWidthInPixels,
                nHeightInPixels
                );
            // The rear image uses the same format, folder and size settings. It is not written if
            // the front call throws, and an empty rear name gets its own generated name.
            X9ImageWriter.WriteImageFile(
                d.FileURL,
                d.FileName,
                (int)d.RearImageDataIndex.Value,
                d.RearImageDataLength.Value,
                eFormat,
                strOutputDirectory,
                strOutputRearFileName,
                nWidthInPixels,
                nHeightInPixels
                );

        }
    }
}
