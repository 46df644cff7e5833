/*
 * Describes a paper form as a name, a size in inches and matching IDs in three paper-ID enums:
 * amp, PCL and GDI. A fixed table maps each known paper to all three IDs, its display text and its
 * size. The amp-ID and GDI-ID constructors search that table from the top and copy the first
 * matching row. The size constructors build a form named "Custom" with the CUSTOM and USER IDs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MelsaRia.IRDPrint
{
    /// <summary>
    /// One table row: the same paper expressed in all three ID sets, with its display text and
    /// width and height in inches.
    /// </summary>
    struct PAPER
    {
        public ampPAPER ampID;
        public pclPAPER pclID;
        public gdiPAPER gdiID;
        public string description;
        public SizeF dimensions;

        public PAPER(ampPAPER _ampID, pclPAPER _pclID, gdiPAPER _gdiID, string _description, SizeF _dimensions)
        {
            ampID = _ampID;
            pclID = _pclID;
            gdiID = _gdiID;
            description = _description;
            dimensions = _dimensions;
        }
    }

    class x9Form_Implementation : x9Form
    {
        /// <summary>
        /// Searched top to bottom and the first match wins. Some GDI and PCL IDs repeat: FOLIO
        /// appears for both "Executive (JIS)" and "8.5 x 13", so a GDI FOLIO lookup always gets
        /// "Executive (JIS)". Rows using USER are reachable only by amp ID.
        /// </summary>
        static PAPER[] s_paper = new List<PAPER>()
        {
            new PAPER(ampPAPER.EXECUTIVE, pclPAPER.EXECUTIVE, gdiPAPER.EXECUTIVE, "Executive",
                new SizeF(7.25f, 10.5f)),
            new PAPER(ampPAPER.LETTER, pclPAPER.LETTER, gdiPAPER.LETTER, "Letter", new SizeF(8.5f, 11f)),
            new PAPER(ampPAPER.LEGAL, pclPAPER.LEGAL, gdiPAPER.LEGAL, "Legal", new SizeF(8.5f, 14f)),
            new PAPER(ampPAPER.LEDGER, pclPAPER.LEDGER, gdiPAPER.TABLOID, "Ledger", new SizeF(11f, 17f)),
            new PAPER(ampPAPER.JISEXEC, pclPAPER.FOLIO, gdiPAPER.FOLIO, "Executive (JIS)",
                new SizeF(8.5f, 13f)),
            new PAPER(ampPAPER.A3, pclPAPER.A3, gdiPAPER.A3, "A3",
                new SizeF(11.692914f, 16.535433f)),
            new PAPER(ampPAPER.B4, pclPAPER.B4, gdiPAPER.B4_JIS, "B4 (JIS)",
                new SizeF(9.84252f, 13.937008f)),
            new PAPER(ampPAPER.A4, pclPAPER.A4, gdiPAPER.A4, "A4",
                new SizeF(8.267716f, 11.692914f)),
            new PAPER(ampPAPER.B5, pclPAPER.B5, gdiPAPER.B5_JIS, "B5 (JIS)",
                new SizeF(7.1653543f, 10.118111f)),
            new PAPER(ampPAPER.A5, pclPAPER.A5, gdiPAPER.A5, "A5",
                new SizeF(5.8267717f, 8.267716f)),
            new PAPER(ampPAPER.ENV10, pclPAPER.COM10, gdiPAPER.ENV_10, "Envelope #10",
                new SizeF(4.125f, 9.5f)),
            new PAPER(ampPAPER.ENVDL, pclPAPER.DL, gdiPAPER.ENV_DL, "Envelope DL",
                new SizeF(4.3307085f, 8.661417f)),
            new PAPER(ampPAPER.ENVC5, pclPAPER.C5, gdiPAPER.ENV_C5, "Envelope C5",
                new SizeF(6.377953f, 9.015748f)),
            new PAPER(ampPAPER.ENVMONARCH, pclPAPER.MONARCH, gdiPAPER.ENV_MONARCH, "Envelope Monarch",
                new SizeF(3.875f, 7.5f)),
            new PAPER(ampPAPER.ENVB5, pclPAPER.B5ENV, gdiPAPER.ENV_B5, "Envelope B5",
                new SizeF(6.929134f, 9.84252f)),
            new PAPER(ampPAPER.JAPANPOST, pclPAPER.JPOST, gdiPAPER.POSTCARD, "Japanese Postcard",
                new SizeF(3.937008f, 5.8267717f)),
            new PAPER(ampPAPER.DBLJAPANPOST, pclPAPER.JPOSTD, gdiPAPER.POSTCARD_DOUBLE,
                "Japanese Double Postcard", new SizeF(7.874016f, 5.8267717f)),
            new PAPER(ampPAPER.XIP_8_5x8_5, pclPAPER.CUSTOM, gdiPAPER.USER, "8.5 x 8.5", new SizeF(8.5f, 8.5f)),
            new PAPER(ampPAPER.XIP_8_5x17, pclPAPER.CUSTOM, gdiPAPER.USER, "8.5 x 17", new SizeF(8.5f, 17f)),
            new PAPER(ampPAPER.XIP_8_5x4_292, pclPAPER.CUSTOM, gdiPAPER.USER, "8.5 x 4.292", new SizeF(8.5f, 4.292f)),
            new PAPER(ampPAPER.XIP_8_5x13, pclPAPER.FOLIO, gdiPAPER.FOLIO, "8.5 x 13", new SizeF(8.5f, 13f))
        }.ToArray();

        string m_name;
        SizeF m_dimensions;

        public float Height
        {
            get { return m_dimensions.Height; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public float Width
        {
            get { return m_dimensions.Width; }
        }

        public ampPAPER AMP { get; private set; }
        public gdiPAPER GDI { get; private set; }
        public pclPAPER PCL { get; private set; }

        /// <summary>
        /// Treats the integer Width and Height as millimetres: 210 by 297 becomes about 8.2677 by
        /// 11.6929 inches.
        /// </summary>
        public x9Form_Implementation(Size size)
        {
            m_name = "Custom";
            m_dimensions = new SizeF(size.Width / 25.4f, size.Height / 25.4f);
            AMP = ampPAPER.CUSTOM;
            PCL = pclPAPER.CUSTOM;
            GDI = gdiPAPER.USER;
        }

        /// <summary>
        /// Takes the size as already in inches, with no conversion.
        /// </summary>
        public x9Form_Implementation(SizeF size)
        {
            m_name = "Custom";
            m_dimensions = size;
            AMP = ampPAPER.CUSTOM;
            PCL = pclPAPER.CUSTOM;
            GDI = gdiPAPER.USER;
        }

        /// <summary>
        /// With no matching row nothing is assigned, so the name stays null, the size is zero and
        /// all three IDs keep their enums' zero value.
        /// </summary>
        public x9Form_Implementation(ampPAPER ampID)
        {
            // Several rows can share a PCL or GDI ID, but the amp IDs in the table are distinct,
            // so at most one row matches.
            foreach (PAPER paper in s_paper)
            {
                if (paper.ampID == ampID)
                {
                    m_name = paper.description;
                    m_dimensions = paper.dimensions;
                    AMP = paper.ampID;
                    GDI = paper.gdiID;
                    PCL = paper.pclID;
                    break;
                }
            }
        }

        /// <summary>
        /// The description and size passed in apply when gdiID is USER or has no table row.
        /// Otherwise a matching row replaces them.
        /// </summary>
        public x9Form_Implementation(gdiPAPER gdiID, string description, SizeF size)
        {
            m_name = description;
            m_dimensions = size;
            AMP = ampPAPER.CUSTOM;
            PCL = pclPAPER.CUSTOM;
            GDI = gdiID;
            // The caller's values are set first so they stand when the search finds nothing.
            foreach (PAPER paper in s_paper)
            {
                // USER never matches, so a custom GDI size keeps the caller's description and
                // dimensions instead of taking the first USER row from the table.
                if (paper.gdiID == gdiID && gdiID != gdiPAPER.USER)
                {
                    m_name = paper.description;
                    m_dimensions = paper.dimensions;
                    AMP = paper.ampID;
                    GDI = paper.gdiID;
                    PCL = paper.pclID;
                    break;
                }
            }
        }
    }
}
