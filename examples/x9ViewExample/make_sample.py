#!/usr/bin/env python3
"""Writes sample.x9: a tiny X9.37 file (EBCDIC, 4-byte big-endian record lengths) with three checks
and their front images (bilevel TIFF made with ImageMagick's convert). Item 2's routing number has an
unreadable digit ('*'); item 3 is a remotely created check (EPC 6). The file control total is off
by $10.00 from the items, so the file panel shows stored (calculated)."""
import os, struct, subprocess, tempfile

def rec(*fields):
    s = "".join(fields)
    assert len(s) == 80 or s.startswith("52"), (len(s), s)
    return s

items = [  # aux on-us, epc, routing+check digit, on-us, amount (cents), payee
    ("", " ", "011000015", "123456789/", 12550, "ACME SUPPLY CO"),
    ("", " ", "01100001*", "987654/", 4000, "J SMITH"),
    ("1001", "6", "021000021", "5551234/", 100000, "MONTHLY SERVICE"),
]
out = []
out.append(rec("01", "03", "T", "061000146", "011000015", "20240131", "1430", "N",
               "FED RESERVE ATL".ljust(18), "FIRST SAMPLE BANK".ljust(18), "A", "US", "    ", " "))
out.append(rec("10", "01", "061000146", "011000015", "20240131", "20240131", "1430", "I", "G",
               "CL000001", "J DOE".ljust(14), "5551234567", " ", "  ", " "))
out.append(rec("20", "01", "061000146", "011000015", "20240131", "20240131", "B000000001", "0001",
               "01", "011000015", " " * 5, " " * 12))
tmp = tempfile.mkdtemp()
for n, (aux, epc, rn, onus, amt, payee) in enumerate(items, 1):
    seq = "%015d" % n
    out.append(rec("25", aux.rjust(15), epc, rn, onus.rjust(20), "%010d" % amt, seq,
                   "G", "0", "1", "Y", "01", "0", "B"))
    out.append(rec("26", "1", "011000015", "20240131", seq, " " * 18, " " * 5, payee[:15].ljust(15), "Y", "1", "0", " ", "   "))
    tif = os.path.join(tmp, "f%d.tif" % n)
    subprocess.check_call(["convert", "-size", "1200x540", "xc:white", "-fill", "black",
        "-draw", "rectangle 4,4 1195,535", "-fill", "white", "-draw", "rectangle 8,8 1191,531",
        "-fill", "black", "-pointsize", "32",
        "-annotate", "+40+70", "FIRST SAMPLE BANK",
        "-annotate", "+860+70", "No. %04d" % (1000 + n),
        "-annotate", "+40+220", "PAY TO THE ORDER OF  %s" % payee,
        "-annotate", "+860+220", "$ %d.%02d" % (amt // 100, amt % 100),
        "-annotate", "+140+500", "A%sA  %sC  %s" % (rn, onus, "%010d" % amt),
        "-monochrome", "-units", "PixelsPerInch", "-density", "200",
        "-compress", "Group4", tif])
    img = open(tif, "rb").read()
    out.append(rec("50", "1", "011000015", "20240131", "00", "00", "%07d" % len(img), "0", "00",
                   "0", "  ", " " * 5, " " * 7, " " * 7, "0", " " * 8, " ", " ", " " * 13))
    out.append(("52" + "011000015" + "20240131" + "01" + seq + " " * 48 + "0" + "0000" * 4 + "00000"
                + "00000" + "%07d" % len(img), img))
out.append(rec("70", "0003", "%012d" % sum(i[4] for i in items), "%012d" % 0, "00003", " " * 20, " " * 25))
out.append(rec("90", "000001", "00000003", "%014d" % sum(i[4] for i in items), "000000003",
               "FIRST SAMPLE BANK".ljust(18), "20240131", " " * 15))
out.append(rec("99", "000001", "%08d" % (len(out) + 1), "00000003", "%016d" % (sum(i[4] for i in items) - 1000),
               "J DOE".ljust(14), "5551234567", " " * 16))
with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "sample.x9"), "wb") as f:
    for r in out:
        text, data = (r, b"") if isinstance(r, str) else r
        b = text.encode("cp037") + data
        f.write(struct.pack(">I", len(b)) + b)
