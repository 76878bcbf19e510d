/*
 * Serves a fixed set of text entries from one UTF-8 byte buffer, decoding each entry the first
 * time it is asked for and keeping the result for later calls. The static constructor allocates
 * the byte buffer and the per-entry cache before any getter can run. Each numbered getter reads
 * its cache slot and, on a miss, passes its hard-coded index, byte offset and byte length to
 * DecodeSlice. DecodeSlice decodes that slice, stores the text in the slot and returns it. The
 * offsets are a running sum of the lengths, so the entries sit back to back in the buffer and each
 * index ties one getter to one slot.
 */
using System.Runtime.InteropServices;

namespace Localization {
	[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
	internal partial class StringTable {
		/// <summary>
		/// Holds the UTF-8 bytes of every entry, laid end to end with no separators or length
		/// prefixes. It must be assigned before any GetStringN call, or DecodeSlice throws on the
		/// null buffer. The entries reach byte 12889 (offset 12863 plus length 26 for index 397),
		/// so the buffer must hold at least that many bytes, or the last getters throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		internal static byte[] EncodedData;
		/// <summary>
		/// One slot per entry, indexed the same way as the GetStringN methods (0 through 397), so
		/// it must be allocated with at least 398 elements before first use. A null slot means the
		/// entry has not been decoded yet, and the getters rely on that: anything stored here is
		/// returned as is from then on.
		/// </summary>
		internal static string[] Cache;

		/// <summary>
		/// This constructor runs once, before the first access to any static member of the class,
		/// so both arrays exist by the time a getter reads Cache or DecodeSlice reads EncodedData.
		/// Both fields are internal and writable, so code elsewhere can assign new arrays after
		/// this. A freshly assigned string array starts all null, so every entry would be decoded
		/// again on its next request.
		/// </summary>
		static StringTable() {
			// The table's data is not part of the source and is left blank.
			StringTable.EncodedData = new byte[24098];
			// 744 slots is more than the 398 that indices 0 through 397 need, so no getter here
			// can index past the end, and slots 398 and above go unused by these getters. In the
			// same way, the 24098-byte buffer above is larger than the 12889 bytes the last slice
			// reaches. A new string array has every element null, which is the "not yet decoded"
			// state the getters test for.
			StringTable.Cache = new string[744];
		}

		/// <summary>
		/// Decodes length bytes starting at offset, stores the text in Cache[index], and returns
		/// it. offset and length count bytes, not characters. For example, entry 32 spans bytes 384
		/// to 505 (122 bytes), but its text can be shorter if any character takes more than one
		/// UTF-8 byte. A slice boundary must fall between whole characters, because GetString turns
		/// a cut multi-byte sequence into U+FFFD replacement characters rather than throwing. A
		/// length of 0 yields an empty string, not null, so that entry is cached too.
		/// </summary>
		static string DecodeSlice(int index, int offset, int length) {
			// Encoding.UTF8 replaces invalid byte sequences instead of throwing, so a wrong offset
			// or length shows up as garbled text, not as an exception. Only a range that falls
			// outside the array throws.
			string value = System.Text.Encoding.UTF8.GetString(StringTable.EncodedData, offset, length);
			// The slot is written after decoding finishes, so it never holds a partial value.
			// There is no lock. Two threads that miss at the same time each decode and store an
			// equal string, the later write replaces the earlier one, and the two callers may hold
			// different string instances with the same text.
			StringTable.Cache[index] = value;
			// The method returns the local rather than reading Cache[index] again. So even if
			// another thread stores into the same slot in between, the caller gets the string this
			// call decoded, which is never null. Decoding 0 bytes still yields a non-null empty
			// string.
			return value;
		}

		/// <summary>
		/// Every getter follows one pattern: it returns the cached value if the slot is set, and
		/// otherwise decodes its fixed slice once. The (index, offset, length) triples must stay in
		/// step with EncodedData. Each offset equals the previous offset plus the previous length,
		/// so resizing one entry means shifting every later offset by the same byte difference.
		/// </summary>
		static public string GetString0() {
			// The first entry starts at byte 0 and covers 50 bytes, so entry 1 starts at 50.
			return StringTable.Cache[0] ?? DecodeSlice(0, 0, 50);
		}

		/// <summary>
		/// The getter reads Cache[1] before ?? and passes index 1 to DecodeSlice, and the two
		/// numbers must agree. If they differed, the getter would test one slot while filling
		/// another, and it would decode again on every call.
		/// </summary>
		static public string GetString1() {
			// Offset 50 = 0 + 50 from entry 0, which shows the running-sum layout. Bytes 50 to 79
			// belong to this entry.
			return StringTable.Cache[1] ?? DecodeSlice(1, 50, 30);
		}

		/// <summary>
		/// Offset 80 is 50 + 30, the end of entry 1. These 15 bytes run through byte 94, and entry
		/// 3 starts at 95.
		/// </summary>
		static public string GetString2() {
			return StringTable.Cache[2] ?? DecodeSlice(2, 80, 15);
		}

		/// <summary>
		/// This entry covers bytes 95 to 121 (27 bytes). If its length grew to 30, entry 4 would
		/// have to move from 122 to 125, and every later offset would shift by 3 as well.
		/// </summary>
		static public string GetString3() {
			return StringTable.Cache[3] ?? DecodeSlice(3, 95, 27);
		}

		/// <summary>
		/// Bytes 122 to 141. 122 + 20 = 142 is where the 4-byte entry 5 starts.
		/// </summary>
		static public string GetString4() {
			return StringTable.Cache[4] ?? DecodeSlice(4, 122, 20);
		}

		static public string GetString5() {
			// A 4-byte slice holds at most 4 characters, and fewer if any are multi-byte. Short
			// entries like this leave no room for a shifted boundary: one byte off changes or
			// corrupts the whole text.
			return StringTable.Cache[5] ?? DecodeSlice(5, 142, 4);
		}

		/// <summary>
		/// The returned string's Length counts UTF-16 code units, not bytes. Five ASCII bytes give
		/// Length 5, while a 3-byte character followed by a 2-byte one gives Length 2.
		/// </summary>
		static public string GetString6() {
			return StringTable.Cache[6] ?? DecodeSlice(6, 146, 5);
		}

		/// <summary>
		/// Three bytes hold either one 3-byte UTF-8 character or up to three ASCII characters.
		/// Entry 8 starts at 151 + 3 = 154.
		/// </summary>
		static public string GetString7() {
			return StringTable.Cache[7] ?? DecodeSlice(7, 151, 3);
		}

		/// <summary>
		/// Bytes 154 to 162, which puts entry 9's single byte at 154 + 9 = 163.
		/// </summary>
		static public string GetString8() {
			return StringTable.Cache[8] ?? DecodeSlice(8, 154, 9);
		}

		static public string GetString9() {
			// A 1-byte slice can only decode to a single ASCII character, since every multi-byte
			// UTF-8 character needs at least 2 bytes.
			return StringTable.Cache[9] ?? DecodeSlice(9, 163, 1);
		}

		/// <summary>
		/// Two bytes hold one 2-byte character or two ASCII characters. Entry 9 ends at 163, so
		/// this entry starts at 164, and entry 11 starts at 166.
		/// </summary>
		static public string GetString10() {
			return StringTable.Cache[10] ?? DecodeSlice(10, 164, 2);
		}

		/// <summary>
		/// This entry has the same length as entry 10 but its own bytes, 166 and 167. When
		/// neighbouring getters share a length, the offset must still advance to 166 rather than
		/// repeat 164. Otherwise the two entries would decode the same bytes.
		/// </summary>
		static public string GetString11() {
			return StringTable.Cache[11] ?? DecodeSlice(11, 166, 2);
		}

		/// <summary>
		/// Like entry 9, this is a single byte. It sits at 168, after the two 2-byte entries 10 and
		/// 11 (164 + 2 + 2).
		/// </summary>
		static public string GetString12() {
			return StringTable.Cache[12] ?? DecodeSlice(12, 168, 1);
		}

		/// <summary>
		/// 169 = 168 + 1. These 12 bytes end at 180, so entry 14 begins at 181.
		/// </summary>
		static public string GetString13() {
			return StringTable.Cache[13] ?? DecodeSlice(13, 169, 12);
		}

		static public string GetString14() {
			return StringTable.Cache[14] ?? DecodeSlice(14, 181, 7);
		}

		/// <summary>
		/// 188 = 181 + 7 from entry 14. The 21 bytes here reach 208, and entry 16 starts at 209.
		/// </summary>
		static public string GetString15() {
			return StringTable.Cache[15] ?? DecodeSlice(15, 188, 21);
		}

		/// <summary>
		/// 209 = 188 + 21 from entry 15. These 16 bytes end at 224.
		/// </summary>
		static public string GetString16() {
			return StringTable.Cache[16] ?? DecodeSlice(16, 209, 16);
		}

		static public string GetString17() {
			return StringTable.Cache[17] ?? DecodeSlice(17, 225, 11);
		}

		/// <summary>
		/// Bytes 236 to 260. 236 + 25 = 261, the start of the 4-byte entry 19.
		/// </summary>
		static public string GetString18() {
			return StringTable.Cache[18] ?? DecodeSlice(18, 236, 25);
		}

		static public string GetString19() {
			return StringTable.Cache[19] ?? DecodeSlice(19, 261, 4);
		}

		/// <summary>
		/// 265 = 261 + 4, right after the short entry 19. Entry 21 then starts at 265 + 10 = 275.
		/// </summary>
		static public string GetString20() {
			return StringTable.Cache[20] ?? DecodeSlice(20, 265, 10);
		}

		static public string GetString21() {
			return StringTable.Cache[21] ?? DecodeSlice(21, 275, 14);
		}

		static public string GetString22() {
			return StringTable.Cache[22] ?? DecodeSlice(22, 289, 10);
		}

		/// <summary>
		/// 299 = 289 + 10. These 16 bytes end at 314, so entry 24 begins at 315.
		/// </summary>
		static public string GetString23() {
			return StringTable.Cache[23] ?? DecodeSlice(23, 299, 16);
		}

		static public string GetString24() {
			return StringTable.Cache[24] ?? DecodeSlice(24, 315, 12);
		}

		static public string GetString25() {
			return StringTable.Cache[25] ?? DecodeSlice(25, 327, 11);
		}

		/// <summary>
		/// Bytes 338 to 342. 338 + 5 = 343 is entry 27's offset.
		/// </summary>
		static public string GetString26() {
			return StringTable.Cache[26] ?? DecodeSlice(26, 338, 5);
		}

		static public string GetString27() {
			return StringTable.Cache[27] ?? DecodeSlice(27, 343, 8);
		}

		static public string GetString28() {
			return StringTable.Cache[28] ?? DecodeSlice(28, 351, 5);
		}

		/// <summary>
		/// This entry ends at byte 368. 356 + 13 = 369 is where both entry 30 and entry 31 begin.
		/// </summary>
		static public string GetString29() {
			return StringTable.Cache[29] ?? DecodeSlice(29, 356, 13);
		}

		/// <summary>
		/// This is the only entry with length 0. It decodes to an empty string, which is non-null,
		/// so it is cached and later calls skip decoding. It takes no bytes, so entry 31 starts at
		/// the same offset, 369. Giving it a length would mean moving every later offset forward.
		/// </summary>
		static public string GetString30() {
			// With a length of 0, UTF8.GetString reads none of the buffer, so this entry's text
			// does not depend on what is stored at byte 369.
			return StringTable.Cache[30] ?? DecodeSlice(30, 369, 0);
		}

		/// <summary>
		/// Starts at 369, the same offset as the empty entry 30, because 369 + 0 = 369.
		/// </summary>
		static public string GetString31() {
			// This entry reads bytes 369 to 383. 369 + 15 = 384, the start of entry 32.
			return StringTable.Cache[31] ?? DecodeSlice(31, 369, 15);
		}

		static public string GetString32() {
			// At 122 bytes, this is one of the longer entries (bytes 384 to 505). The next entry
			// starts at 384 + 122 = 506.
			return StringTable.Cache[32] ?? DecodeSlice(32, 384, 122);
		}

		/// <summary>
		/// 506 = 384 + 122. These 18 bytes reach 523, and entry 34 begins at 524.
		/// </summary>
		static public string GetString33() {
			return StringTable.Cache[33] ?? DecodeSlice(33, 506, 18);
		}

		static public string GetString34() {
			return StringTable.Cache[34] ?? DecodeSlice(34, 524, 59);
		}

		static public string GetString35() {
			return StringTable.Cache[35] ?? DecodeSlice(35, 583, 31);
		}

		static public string GetString36() {
			return StringTable.Cache[36] ?? DecodeSlice(36, 614, 30);
		}

		/// <summary>
		/// Bytes 644 to 706. 644 + 63 = 707, where the 68-byte entry 38 starts.
		/// </summary>
		static public string GetString37() {
			return StringTable.Cache[37] ?? DecodeSlice(37, 644, 63);
		}

		static public string GetString38() {
			return StringTable.Cache[38] ?? DecodeSlice(38, 707, 68);
		}

		static public string GetString39() {
			return StringTable.Cache[39] ?? DecodeSlice(39, 775, 15);
		}

		/// <summary>
		/// 790 = 775 + 15. At 88 bytes this entry runs to 877, so entry 41 starts at 878.
		/// </summary>
		static public string GetString40() {
			return StringTable.Cache[40] ?? DecodeSlice(40, 790, 88);
		}

		static public string GetString41() {
			return StringTable.Cache[41] ?? DecodeSlice(41, 878, 17);
		}

		static public string GetString42() {
			// At 145 bytes, this entry covers bytes 895 to 1039, so entry 43 begins at 1040.
			return StringTable.Cache[42] ?? DecodeSlice(42, 895, 145);
		}

		static public string GetString43() {
			return StringTable.Cache[43] ?? DecodeSlice(43, 1040, 17);
		}

		/// <summary>
		/// 1057 = 1040 + 17. These 60 bytes end at 1116, and entry 45 begins at 1117.
		/// </summary>
		static public string GetString44() {
			return StringTable.Cache[44] ?? DecodeSlice(44, 1057, 60);
		}

		static public string GetString45() {
			return StringTable.Cache[45] ?? DecodeSlice(45, 1117, 14);
		}

		/// <summary>
		/// Bytes 1131 to 1226. 1131 + 96 = 1227 is entry 47's offset.
		/// </summary>
		static public string GetString46() {
			return StringTable.Cache[46] ?? DecodeSlice(46, 1131, 96);
		}

		static public string GetString47() {
			return StringTable.Cache[47] ?? DecodeSlice(47, 1227, 36);
		}

		static public string GetString48() {
			return StringTable.Cache[48] ?? DecodeSlice(48, 1263, 24);
		}

		/// <summary>
		/// 1287 = 1263 + 24. This entry ends at byte 1306, just before the single byte of entry 50.
		/// </summary>
		static public string GetString49() {
			return StringTable.Cache[49] ?? DecodeSlice(49, 1287, 20);
		}

		static public string GetString50() {
			// This single byte sits at 1307, right after entry 49 (1287 + 20), and entry 51
			// follows at 1308.
			return StringTable.Cache[50] ?? DecodeSlice(50, 1307, 1);
		}

		static public string GetString51() {
			return StringTable.Cache[51] ?? DecodeSlice(51, 1308, 16);
		}

		static public string GetString52() {
			return StringTable.Cache[52] ?? DecodeSlice(52, 1324, 58);
		}

		/// <summary>
		/// 1382 = 1324 + 58. These 29 bytes run to 1410, and entry 54 follows at 1411.
		/// </summary>
		static public string GetString53() {
			return StringTable.Cache[53] ?? DecodeSlice(53, 1382, 29);
		}

		static public string GetString54() {
			return StringTable.Cache[54] ?? DecodeSlice(54, 1411, 5);
		}

		/// <summary>
		/// 1416 = 1411 + 5. These 73 bytes end at 1488, so entry 56 starts at 1489.
		/// </summary>
		static public string GetString55() {
			return StringTable.Cache[55] ?? DecodeSlice(55, 1416, 73);
		}

		static public string GetString56() {
			return StringTable.Cache[56] ?? DecodeSlice(56, 1489, 36);
		}

		static public string GetString57() {
			return StringTable.Cache[57] ?? DecodeSlice(57, 1525, 23);
		}

		static public string GetString58() {
			return StringTable.Cache[58] ?? DecodeSlice(58, 1548, 18);
		}

		/// <summary>
		/// Bytes 1566 to 1572. 1566 + 7 = 1573 is where the first 32-byte entry of the alternating
		/// run begins.
		/// </summary>
		static public string GetString59() {
			return StringTable.Cache[59] ?? DecodeSlice(59, 1566, 7);
		}

		static public string GetString60() {
			// Entries 60, 62 and 64 are each 32 bytes, and the 7-byte entries 59, 61 and 63 sit
			// between them. Equal lengths say nothing about equal text, since every slice reads
			// its own bytes.
			return StringTable.Cache[60] ?? DecodeSlice(60, 1573, 32);
		}

		static public string GetString61() {
			return StringTable.Cache[61] ?? DecodeSlice(61, 1605, 7);
		}

		static public string GetString62() {
			return StringTable.Cache[62] ?? DecodeSlice(62, 1612, 32);
		}

		static public string GetString63() {
			return StringTable.Cache[63] ?? DecodeSlice(63, 1644, 7);
		}

		static public string GetString64() {
			return StringTable.Cache[64] ?? DecodeSlice(64, 1651, 32);
		}

		/// <summary>
		/// 1683 = 1651 + 32. These 18 bytes end at 1700, and entry 66 starts at 1701.
		/// </summary>
		static public string GetString65() {
			return StringTable.Cache[65] ?? DecodeSlice(65, 1683, 18);
		}

		static public string GetString66() {
			// Entries 66 and 68 are both 62 bytes, and entries 65, 67, 69 and 71 are each 18
			// bytes. Each still has its own offset, so editing one does not change the others'
			// text, only the offsets after it.
			return StringTable.Cache[66] ?? DecodeSlice(66, 1701, 62);
		}

		static public string GetString67() {
			return StringTable.Cache[67] ?? DecodeSlice(67, 1763, 18);
		}

		static public string GetString68() {
			return StringTable.Cache[68] ?? DecodeSlice(68, 1781, 62);
		}

		static public string GetString69() {
			return StringTable.Cache[69] ?? DecodeSlice(69, 1843, 18);
		}

		/// <summary>
		/// This 47-byte entry breaks the 62/18 alternation. It spans 1861 to 1907, so the 18-byte
		/// entry 71 starts at 1908.
		/// </summary>
		static public string GetString70() {
			return StringTable.Cache[70] ?? DecodeSlice(70, 1861, 47);
		}

		static public string GetString71() {
			return StringTable.Cache[71] ?? DecodeSlice(71, 1908, 18);
		}

		static public string GetString72() {
			return StringTable.Cache[72] ?? DecodeSlice(72, 1926, 29);
		}

		static public string GetString73() {
			return StringTable.Cache[73] ?? DecodeSlice(73, 1955, 20);
		}

		static public string GetString74() {
			return StringTable.Cache[74] ?? DecodeSlice(74, 1975, 28);
		}

		/// <summary>
		/// A single byte at 2003 = 1975 + 28. Like every 1-byte slice, it can only decode to one
		/// ASCII character or, if that byte is not ASCII, to a replacement character.
		/// </summary>
		static public string GetString75() {
			return StringTable.Cache[75] ?? DecodeSlice(75, 2003, 1);
		}

		/// <summary>
		/// 2004 = 2003 + 1. These two bytes end at 2005, so entry 77 starts at 2006.
		/// </summary>
		static public string GetString76() {
			return StringTable.Cache[76] ?? DecodeSlice(76, 2004, 2);
		}

		static public string GetString77() {
			return StringTable.Cache[77] ?? DecodeSlice(77, 2006, 16);
		}

		static public string GetString78() {
			return StringTable.Cache[78] ?? DecodeSlice(78, 2022, 75);
		}

		static public string GetString79() {
			return StringTable.Cache[79] ?? DecodeSlice(79, 2097, 36);
		}

		static public string GetString80() {
			return StringTable.Cache[80] ?? DecodeSlice(80, 2133, 34);
		}

		static public string GetString81() {
			return StringTable.Cache[81] ?? DecodeSlice(81, 2167, 4);
		}

		static public string GetString82() {
			return StringTable.Cache[82] ?? DecodeSlice(82, 2171, 11);
		}

		static public string GetString83() {
			return StringTable.Cache[83] ?? DecodeSlice(83, 2182, 9);
		}

		/// <summary>
		/// 2191 = 2182 + 9. At 116 bytes this entry spans 2191 to 2306, and entry 85 begins at
		/// 2307.
		/// </summary>
		static public string GetString84() {
			return StringTable.Cache[84] ?? DecodeSlice(84, 2191, 116);
		}

		static public string GetString85() {
			return StringTable.Cache[85] ?? DecodeSlice(85, 2307, 10);
		}

		/// <summary>
		/// Bytes 2317 to 2440, 124 in all. 2317 + 124 = 2441, the offset of entry 87.
		/// </summary>
		static public string GetString86() {
			return StringTable.Cache[86] ?? DecodeSlice(86, 2317, 124);
		}

		static public string GetString87() {
			return StringTable.Cache[87] ?? DecodeSlice(87, 2441, 6);
		}

		static public string GetString88() {
			// At 153 bytes, this entry covers bytes 2447 to 2599, and 2447 + 153 = 2600 is where
			// entry 89 starts.
			return StringTable.Cache[88] ?? DecodeSlice(88, 2447, 153);
		}

		/// <summary>
		/// 2600 = 2447 + 153. These 14 bytes end at 2613, and entry 90 starts at 2614.
		/// </summary>
		static public string GetString89() {
			return StringTable.Cache[89] ?? DecodeSlice(89, 2600, 14);
		}

		static public string GetString90() {
			return StringTable.Cache[90] ?? DecodeSlice(90, 2614, 73);
		}

		static public string GetString91() {
			return StringTable.Cache[91] ?? DecodeSlice(91, 2687, 12);
		}

		static public string GetString92() {
			return StringTable.Cache[92] ?? DecodeSlice(92, 2699, 85);
		}

		static public string GetString93() {
			return StringTable.Cache[93] ?? DecodeSlice(93, 2784, 20);
		}

		static public string GetString94() {
			return StringTable.Cache[94] ?? DecodeSlice(94, 2804, 76);
		}

		static public string GetString95() {
			return StringTable.Cache[95] ?? DecodeSlice(95, 2880, 15);
		}

		/// <summary>
		/// 2895 = 2880 + 15. These 123 bytes run to 3017, so entry 97 starts at 3018.
		/// </summary>
		static public string GetString96() {
			return StringTable.Cache[96] ?? DecodeSlice(96, 2895, 123);
		}

		static public string GetString97() {
			return StringTable.Cache[97] ?? DecodeSlice(97, 3018, 19);
		}

		static public string GetString98() {
			return StringTable.Cache[98] ?? DecodeSlice(98, 3037, 41);
		}

		static public string GetString99() {
			return StringTable.Cache[99] ?? DecodeSlice(99, 3078, 21);
		}

		static public string GetString100() {
			return StringTable.Cache[100] ?? DecodeSlice(100, 3099, 37);
		}

		static public string GetString101() {
			return StringTable.Cache[101] ?? DecodeSlice(101, 3136, 62);
		}

		static public string GetString102() {
			return StringTable.Cache[102] ?? DecodeSlice(102, 3198, 30);
		}

		static public string GetString103() {
			return StringTable.Cache[103] ?? DecodeSlice(103, 3228, 42);
		}

		static public string GetString104() {
			return StringTable.Cache[104] ?? DecodeSlice(104, 3270, 24);
		}

		static public string GetString105() {
			return StringTable.Cache[105] ?? DecodeSlice(105, 3294, 16);
		}

		static public string GetString106() {
			return StringTable.Cache[106] ?? DecodeSlice(106, 3310, 29);
		}

		/// <summary>
		/// A 2-byte entry at 3339 = 3310 + 29. Entry 108 then starts at 3341.
		/// </summary>
		static public string GetString107() {
			return StringTable.Cache[107] ?? DecodeSlice(107, 3339, 2);
		}

		static public string GetString108() {
			return StringTable.Cache[108] ?? DecodeSlice(108, 3341, 29);
		}

		static public string GetString109() {
			return StringTable.Cache[109] ?? DecodeSlice(109, 3370, 39);
		}

		static public string GetString110() {
			return StringTable.Cache[110] ?? DecodeSlice(110, 3409, 19);
		}

		static public string GetString111() {
			return StringTable.Cache[111] ?? DecodeSlice(111, 3428, 30);
		}

		/// <summary>
		/// 3458 = 3428 + 30. These 98 bytes end at 3555, and entry 113 starts at 3556.
		/// </summary>
		static public string GetString112() {
			return StringTable.Cache[112] ?? DecodeSlice(112, 3458, 98);
		}

		static public string GetString113() {
			return StringTable.Cache[113] ?? DecodeSlice(113, 3556, 14);
		}

		static public string GetString114() {
			return StringTable.Cache[114] ?? DecodeSlice(114, 3570, 21);
		}

		static public string GetString115() {
			return StringTable.Cache[115] ?? DecodeSlice(115, 3591, 33);
		}

		static public string GetString116() {
			return StringTable.Cache[116] ?? DecodeSlice(116, 3624, 20);
		}

		static public string GetString117() {
			return StringTable.Cache[117] ?? DecodeSlice(117, 3644, 26);
		}

		static public string GetString118() {
			return StringTable.Cache[118] ?? DecodeSlice(118, 3670, 9);
		}

		/// <summary>
		/// A single byte at 3679 = 3670 + 9. Entry 120 follows at 3680.
		/// </summary>
		static public string GetString119() {
			return StringTable.Cache[119] ?? DecodeSlice(119, 3679, 1);
		}

		static public string GetString120() {
			return StringTable.Cache[120] ?? DecodeSlice(120, 3680, 13);
		}

		static public string GetString121() {
			return StringTable.Cache[121] ?? DecodeSlice(121, 3693, 15);
		}

		/// <summary>
		/// 3708 = 3693 + 15. These two bytes end at 3709, so entry 123 starts at 3710.
		/// </summary>
		static public string GetString122() {
			return StringTable.Cache[122] ?? DecodeSlice(122, 3708, 2);
		}

		static public string GetString123() {
			return StringTable.Cache[123] ?? DecodeSlice(123, 3710, 60);
		}

		static public string GetString124() {
			return StringTable.Cache[124] ?? DecodeSlice(124, 3770, 20);
		}

		static public string GetString125() {
			// This is the longest slice in the table at 245 bytes (3790 to 4034). The next offset
			// is 3790 + 245 = 4035.
			return StringTable.Cache[125] ?? DecodeSlice(125, 3790, 245);
		}

		/// <summary>
		/// 4035 is the end of the 245-byte entry 125. These 36 bytes end at 4070, and entry 127
		/// starts at 4071.
		/// </summary>
		static public string GetString126() {
			return StringTable.Cache[126] ?? DecodeSlice(126, 4035, 36);
		}

		static public string GetString127() {
			return StringTable.Cache[127] ?? DecodeSlice(127, 4071, 38);
		}

		static public string GetString128() {
			return StringTable.Cache[128] ?? DecodeSlice(128, 4109, 8);
		}

		static public string GetString129() {
			return StringTable.Cache[129] ?? DecodeSlice(129, 4117, 37);
		}

		static public string GetString130() {
			return StringTable.Cache[130] ?? DecodeSlice(130, 4154, 3);
		}

		/// <summary>
		/// 4157 = 4154 + 3. This 152-byte entry runs to 4308, and entry 132 starts at 4309.
		/// </summary>
		static public string GetString131() {
			return StringTable.Cache[131] ?? DecodeSlice(131, 4157, 152);
		}

		/// <summary>
		/// Bytes 4309 to 4464, 156 in all. 4309 + 156 = 4465, the start of the 13-byte entry 133.
		/// </summary>
		static public string GetString132() {
			return StringTable.Cache[132] ?? DecodeSlice(132, 4309, 156);
		}

		static public string GetString133() {
			return StringTable.Cache[133] ?? DecodeSlice(133, 4465, 13);
		}

		static public string GetString134() {
			// Entries 134 and 136 are each 167 bytes. Entries 131 to 136 together span bytes 4157
			// to 4959, so any length change here moves every offset from 4960 on.
			return StringTable.Cache[134] ?? DecodeSlice(134, 4478, 167);
		}

		/// <summary>
		/// 4645 = 4478 + 167. These 148 bytes end at 4792, and entry 136 starts at 4793.
		/// </summary>
		static public string GetString135() {
			return StringTable.Cache[135] ?? DecodeSlice(135, 4645, 148);
		}

		static public string GetString136() {
			return StringTable.Cache[136] ?? DecodeSlice(136, 4793, 167);
		}

		/// <summary>
		/// 4960 = 4793 + 167, just past the long run of entries 131 to 136. These 63 bytes end at
		/// 5022.
		/// </summary>
		static public string GetString137() {
			return StringTable.Cache[137] ?? DecodeSlice(137, 4960, 63);
		}

		static public string GetString138() {
			return StringTable.Cache[138] ?? DecodeSlice(138, 5023, 53);
		}

		static public string GetString139() {
			return StringTable.Cache[139] ?? DecodeSlice(139, 5076, 56);
		}

		static public string GetString140() {
			return StringTable.Cache[140] ?? DecodeSlice(140, 5132, 58);
		}

		static public string GetString141() {
			return StringTable.Cache[141] ?? DecodeSlice(141, 5190, 28);
		}

		static public string GetString142() {
			return StringTable.Cache[142] ?? DecodeSlice(142, 5218, 11);
		}

		static public string GetString143() {
			return StringTable.Cache[143] ?? DecodeSlice(143, 5229, 46);
		}

		static public string GetString144() {
			return StringTable.Cache[144] ?? DecodeSlice(144, 5275, 17);
		}

		static public string GetString145() {
			return StringTable.Cache[145] ?? DecodeSlice(145, 5292, 75);
		}

		/// <summary>
		/// 5367 = 5292 + 75. These 98 bytes run to 5464, and entry 147 starts at 5465.
		/// </summary>
		static public string GetString146() {
			return StringTable.Cache[146] ?? DecodeSlice(146, 5367, 98);
		}

		static public string GetString147() {
			return StringTable.Cache[147] ?? DecodeSlice(147, 5465, 69);
		}

		static public string GetString148() {
			return StringTable.Cache[148] ?? DecodeSlice(148, 5534, 21);
		}

		static public string GetString149() {
			return StringTable.Cache[149] ?? DecodeSlice(149, 5555, 45);
		}

		static public string GetString150() {
			return StringTable.Cache[150] ?? DecodeSlice(150, 5600, 21);
		}

		static public string GetString151() {
			return StringTable.Cache[151] ?? DecodeSlice(151, 5621, 53);
		}

		static public string GetString152() {
			return StringTable.Cache[152] ?? DecodeSlice(152, 5674, 37);
		}

		/// <summary>
		/// 5711 = 5674 + 37. These 63 bytes end at 5773, so entry 154 begins at 5774.
		/// </summary>
		static public string GetString153() {
			return StringTable.Cache[153] ?? DecodeSlice(153, 5711, 63);
		}

		static public string GetString154() {
			return StringTable.Cache[154] ?? DecodeSlice(154, 5774, 17);
		}

		static public string GetString155() {
			return StringTable.Cache[155] ?? DecodeSlice(155, 5791, 57);
		}

		static public string GetString156() {
			return StringTable.Cache[156] ?? DecodeSlice(156, 5848, 36);
		}

		static public string GetString157() {
			return StringTable.Cache[157] ?? DecodeSlice(157, 5884, 35);
		}

		static public string GetString158() {
			return StringTable.Cache[158] ?? DecodeSlice(158, 5919, 11);
		}

		static public string GetString159() {
			return StringTable.Cache[159] ?? DecodeSlice(159, 5930, 81);
		}

		static public string GetString160() {
			return StringTable.Cache[160] ?? DecodeSlice(160, 6011, 12);
		}

		static public string GetString161() {
			return StringTable.Cache[161] ?? DecodeSlice(161, 6023, 54);
		}

		static public string GetString162() {
			return StringTable.Cache[162] ?? DecodeSlice(162, 6077, 13);
		}

		/// <summary>
		/// 6090 = 6077 + 13. At 104 bytes this entry ends at 6193, and entry 164 starts at 6194.
		/// </summary>
		static public string GetString163() {
			return StringTable.Cache[163] ?? DecodeSlice(163, 6090, 104);
		}

		static public string GetString164() {
			return StringTable.Cache[164] ?? DecodeSlice(164, 6194, 20);
		}

		static public string GetString165() {
			return StringTable.Cache[165] ?? DecodeSlice(165, 6214, 54);
		}

		static public string GetString166() {
			return StringTable.Cache[166] ?? DecodeSlice(166, 6268, 27);
		}

		static public string GetString167() {
			return StringTable.Cache[167] ?? DecodeSlice(167, 6295, 56);
		}

		static public string GetString168() {
			return StringTable.Cache[168] ?? DecodeSlice(168, 6351, 21);
		}

		static public string GetString169() {
			return StringTable.Cache[169] ?? DecodeSlice(169, 6372, 53);
		}

		/// <summary>
		/// Bytes 6425 to 6429. 6425 + 5 = 6430 is where entry 171 starts.
		/// </summary>
		static public string GetString170() {
			return StringTable.Cache[170] ?? DecodeSlice(170, 6425, 5);
		}

		static public string GetString171() {
			return StringTable.Cache[171] ?? DecodeSlice(171, 6430, 9);
		}

		static public string GetString172() {
			return StringTable.Cache[172] ?? DecodeSlice(172, 6439, 46);
		}

		static public string GetString173() {
			return StringTable.Cache[173] ?? DecodeSlice(173, 6485, 13);
		}

		static public string GetString174() {
			return StringTable.Cache[174] ?? DecodeSlice(174, 6498, 14);
		}

		static public string GetString175() {
			return StringTable.Cache[175] ?? DecodeSlice(175, 6512, 7);
		}

		static public string GetString176() {
			return StringTable.Cache[176] ?? DecodeSlice(176, 6519, 37);
		}

		static public string GetString177() {
			return StringTable.Cache[177] ?? DecodeSlice(177, 6556, 15);
		}

		static public string GetString178() {
			return StringTable.Cache[178] ?? DecodeSlice(178, 6571, 43);
		}

		static public string GetString179() {
			return StringTable.Cache[179] ?? DecodeSlice(179, 6614, 13);
		}

		/// <summary>
		/// A single byte at 6627 = 6614 + 13. Entry 181 follows at 6628.
		/// </summary>
		static public string GetString180() {
			return StringTable.Cache[180] ?? DecodeSlice(180, 6627, 1);
		}

		static public string GetString181() {
			return StringTable.Cache[181] ?? DecodeSlice(181, 6628, 27);
		}

		static public string GetString182() {
			return StringTable.Cache[182] ?? DecodeSlice(182, 6655, 24);
		}

		static public string GetString183() {
			return StringTable.Cache[183] ?? DecodeSlice(183, 6679, 5);
		}

		static public string GetString184() {
			return StringTable.Cache[184] ?? DecodeSlice(184, 6684, 14);
		}

		static public string GetString185() {
			return StringTable.Cache[185] ?? DecodeSlice(185, 6698, 37);
		}

		static public string GetString186() {
			return StringTable.Cache[186] ?? DecodeSlice(186, 6735, 14);
		}

		static public string GetString187() {
			return StringTable.Cache[187] ?? DecodeSlice(187, 6749, 5);
		}

		static public string GetString188() {
			return StringTable.Cache[188] ?? DecodeSlice(188, 6754, 44);
		}

		static public string GetString189() {
			return StringTable.Cache[189] ?? DecodeSlice(189, 6798, 57);
		}

		/// <summary>
		/// 6855 = 6798 + 57. These two bytes end at 6856, so entry 191 starts at 6857.
		/// </summary>
		static public string GetString190() {
			return StringTable.Cache[190] ?? DecodeSlice(190, 6855, 2);
		}

		static public string GetString191() {
			return StringTable.Cache[191] ?? DecodeSlice(191, 6857, 22);
		}

		static public string GetString192() {
			return StringTable.Cache[192] ?? DecodeSlice(192, 6879, 29);
		}

		static public string GetString193() {
			return StringTable.Cache[193] ?? DecodeSlice(193, 6908, 36);
		}

		static public string GetString194() {
			return StringTable.Cache[194] ?? DecodeSlice(194, 6944, 42);
		}

		static public string GetString195() {
			return StringTable.Cache[195] ?? DecodeSlice(195, 6986, 13);
		}

		static public string GetString196() {
			return StringTable.Cache[196] ?? DecodeSlice(196, 6999, 23);
		}

		static public string GetString197() {
			return StringTable.Cache[197] ?? DecodeSlice(197, 7022, 60);
		}

		static public string GetString198() {
			return StringTable.Cache[198] ?? DecodeSlice(198, 7082, 21);
		}

		/// <summary>
		/// 7103 = 7082 + 21. These 69 bytes end at 7171, and entry 200 begins at 7172.
		/// </summary>
		static public string GetString199() {
			return StringTable.Cache[199] ?? DecodeSlice(199, 7103, 69);
		}

		static public string GetString200() {
			return StringTable.Cache[200] ?? DecodeSlice(200, 7172, 21);
		}

		static public string GetString201() {
			return StringTable.Cache[201] ?? DecodeSlice(201, 7193, 37);
		}

		static public string GetString202() {
			return StringTable.Cache[202] ?? DecodeSlice(202, 7230, 21);
		}

		/// <summary>
		/// This entry has the same 21-byte length as entry 202, but it reads its own bytes, 7251 to
		/// 7271. Entry 204 follows at 7272.
		/// </summary>
		static public string GetString203() {
			return StringTable.Cache[203] ?? DecodeSlice(203, 7251, 21);
		}

		static public string GetString204() {
			return StringTable.Cache[204] ?? DecodeSlice(204, 7272, 22);
		}

		/// <summary>
		/// Entries 204 and 205 are both 22 bytes, at 7272 and 7294. 7294 + 22 = 7316 is the start
		/// of entry 206.
		/// </summary>
		static public string GetString205() {
			return StringTable.Cache[205] ?? DecodeSlice(205, 7294, 22);
		}

		static public string GetString206() {
			return StringTable.Cache[206] ?? DecodeSlice(206, 7316, 69);
		}

		static public string GetString207() {
			return StringTable.Cache[207] ?? DecodeSlice(207, 7385, 5);
		}

		static public string GetString208() {
			return StringTable.Cache[208] ?? DecodeSlice(208, 7390, 40);
		}

		static public string GetString209() {
			return StringTable.Cache[209] ?? DecodeSlice(209, 7430, 32);
		}

		/// <summary>
		/// 7462 = 7430 + 32. These 73 bytes end at 7534, and entry 211 starts at 7535.
		/// </summary>
		static public string GetString210() {
			return StringTable.Cache[210] ?? DecodeSlice(210, 7462, 73);
		}

		static public string GetString211() {
			return StringTable.Cache[211] ?? DecodeSlice(211, 7535, 36);
		}

		static public string GetString212() {
			return StringTable.Cache[212] ?? DecodeSlice(212, 7571, 41);
		}

		static public string GetString213() {
			return StringTable.Cache[213] ?? DecodeSlice(213, 7612, 75);
		}

		static public string GetString214() {
			return StringTable.Cache[214] ?? DecodeSlice(214, 7687, 26);
		}

		static public string GetString215() {
			return StringTable.Cache[215] ?? DecodeSlice(215, 7713, 28);
		}

		static public string GetString216() {
			return StringTable.Cache[216] ?? DecodeSlice(216, 7741, 36);
		}

		static public string GetString217() {
			return StringTable.Cache[217] ?? DecodeSlice(217, 7777, 41);
		}

		static public string GetString218() {
			return StringTable.Cache[218] ?? DecodeSlice(218, 7818, 10);
		}

		static public string GetString219() {
			return StringTable.Cache[219] ?? DecodeSlice(219, 7828, 43);
		}

		static public string GetString220() {
			return StringTable.Cache[220] ?? DecodeSlice(220, 7871, 14);
		}

		static public string GetString221() {
			return StringTable.Cache[221] ?? DecodeSlice(221, 7885, 37);
		}

		static public string GetString222() {
			return StringTable.Cache[222] ?? DecodeSlice(222, 7922, 17);
		}

		static public string GetString223() {
			return StringTable.Cache[223] ?? DecodeSlice(223, 7939, 17);
		}

		static public string GetString224() {
			return StringTable.Cache[224] ?? DecodeSlice(224, 7956, 50);
		}

		/// <summary>
		/// 8006 = 7956 + 50. At 115 bytes this entry ends at 8120, so entry 226 starts at 8121.
		/// </summary>
		static public string GetString225() {
			return StringTable.Cache[225] ?? DecodeSlice(225, 8006, 115);
		}

		/// <summary>
		/// Bytes 8121 to 8262, 142 in all. 8121 + 142 = 8263 is the start of entry 227.
		/// </summary>
		static public string GetString226() {
			return StringTable.Cache[226] ?? DecodeSlice(226, 8121, 142);
		}

		static public string GetString227() {
			return StringTable.Cache[227] ?? DecodeSlice(227, 8263, 13);
		}

		static public string GetString228() {
			return StringTable.Cache[228] ?? DecodeSlice(228, 8276, 69);
		}

		static public string GetString229() {
			return StringTable.Cache[229] ?? DecodeSlice(229, 8345, 17);
		}

		static public string GetString230() {
			return StringTable.Cache[230] ?? DecodeSlice(230, 8362, 9);
		}

		static public string GetString231() {
			return StringTable.Cache[231] ?? DecodeSlice(231, 8371, 41);
		}

		static public string GetString232() {
			return StringTable.Cache[232] ?? DecodeSlice(232, 8412, 13);
		}

		static public string GetString233() {
			// Entries 232 to 235 are each 13 bytes, at offsets 8412, 8425, 8438 and 8451, a step
			// of 13 each time.
			return StringTable.Cache[233] ?? DecodeSlice(233, 8425, 13);
		}

		static public string GetString234() {
			return StringTable.Cache[234] ?? DecodeSlice(234, 8438, 13);
		}

		static public string GetString235() {
			return StringTable.Cache[235] ?? DecodeSlice(235, 8451, 13);
		}

		/// <summary>
		/// 8464 = 8451 + 13, the end of the four 13-byte entries 232 to 235. These 20 bytes run to
		/// 8483.
		/// </summary>
		static public string GetString236() {
			return StringTable.Cache[236] ?? DecodeSlice(236, 8464, 20);
		}

		/// <summary>
		/// 8484 = 8464 + 20. These 83 bytes end at 8566, and entry 238 begins at 8567.
		/// </summary>
		static public string GetString237() {
			return StringTable.Cache[237] ?? DecodeSlice(237, 8484, 83);
		}

		static public string GetString238() {
			return StringTable.Cache[238] ?? DecodeSlice(238, 8567, 28);
		}

		static public string GetString239() {
			return StringTable.Cache[239] ?? DecodeSlice(239, 8595, 69);
		}

		static public string GetString240() {
			return StringTable.Cache[240] ?? DecodeSlice(240, 8664, 35);
		}

		static public string GetString241() {
			return StringTable.Cache[241] ?? DecodeSlice(241, 8699, 45);
		}

		static public string GetString242() {
			return StringTable.Cache[242] ?? DecodeSlice(242, 8744, 24);
		}

		static public string GetString243() {
			return StringTable.Cache[243] ?? DecodeSlice(243, 8768, 56);
		}

		static public string GetString244() {
			return StringTable.Cache[244] ?? DecodeSlice(244, 8824, 21);
		}

		static public string GetString245() {
			return StringTable.Cache[245] ?? DecodeSlice(245, 8845, 20);
		}

		static public string GetString246() {
			return StringTable.Cache[246] ?? DecodeSlice(246, 8865, 30);
		}

		static public string GetString247() {
			return StringTable.Cache[247] ?? DecodeSlice(247, 8895, 33);
		}

		/// <summary>
		/// 8928 = 8895 + 33. These 68 bytes end at 8995, so entry 249 starts at 8996.
		/// </summary>
		static public string GetString248() {
			return StringTable.Cache[248] ?? DecodeSlice(248, 8928, 68);
		}

		static public string GetString249() {
			return StringTable.Cache[249] ?? DecodeSlice(249, 8996, 14);
		}

		static public string GetString250() {
			return StringTable.Cache[250] ?? DecodeSlice(250, 9010, 24);
		}

		static public string GetString251() {
			return StringTable.Cache[251] ?? DecodeSlice(251, 9034, 13);
		}

		static public string GetString252() {
			return StringTable.Cache[252] ?? DecodeSlice(252, 9047, 54);
		}

		static public string GetString253() {
			return StringTable.Cache[253] ?? DecodeSlice(253, 9101, 17);
		}

		static public string GetString254() {
			return StringTable.Cache[254] ?? DecodeSlice(254, 9118, 30);
		}

		static public string GetString255() {
			return StringTable.Cache[255] ?? DecodeSlice(255, 9148, 26);
		}

		static public string GetString256() {
			return StringTable.Cache[256] ?? DecodeSlice(256, 9174, 30);
		}

		static public string GetString257() {
			return StringTable.Cache[257] ?? DecodeSlice(257, 9204, 32);
		}

		/// <summary>
		/// 9236 = 9204 + 32. These 36 bytes reach 9271, and entry 259 starts at 9272.
		/// </summary>
		static public string GetString258() {
			return StringTable.Cache[258] ?? DecodeSlice(258, 9236, 36);
		}

		static public string GetString259() {
			return StringTable.Cache[259] ?? DecodeSlice(259, 9272, 27);
		}

		static public string GetString260() {
			return StringTable.Cache[260] ?? DecodeSlice(260, 9299, 45);
		}

		static public string GetString261() {
			return StringTable.Cache[261] ?? DecodeSlice(261, 9344, 27);
		}

		static public string GetString262() {
			return StringTable.Cache[262] ?? DecodeSlice(262, 9371, 33);
		}

		static public string GetString263() {
			return StringTable.Cache[263] ?? DecodeSlice(263, 9404, 29);
		}

		/// <summary>
		/// 9433 = 9404 + 29. These 49 bytes end at 9481, so entry 265 starts at 9482.
		/// </summary>
		static public string GetString264() {
			return StringTable.Cache[264] ?? DecodeSlice(264, 9433, 49);
		}

		static public string GetString265() {
			return StringTable.Cache[265] ?? DecodeSlice(265, 9482, 16);
		}

		static public string GetString266() {
			return StringTable.Cache[266] ?? DecodeSlice(266, 9498, 14);
		}

		static public string GetString267() {
			return StringTable.Cache[267] ?? DecodeSlice(267, 9512, 41);
		}

		static public string GetString268() {
			return StringTable.Cache[268] ?? DecodeSlice(268, 9553, 19);
		}

		static public string GetString269() {
			return StringTable.Cache[269] ?? DecodeSlice(269, 9572, 35);
		}

		static public string GetString270() {
			return StringTable.Cache[270] ?? DecodeSlice(270, 9607, 18);
		}

		static public string GetString271() {
			return StringTable.Cache[271] ?? DecodeSlice(271, 9625, 34);
		}

		static public string GetString272() {
			return StringTable.Cache[272] ?? DecodeSlice(272, 9659, 17);
		}

		static public string GetString273() {
			return StringTable.Cache[273] ?? DecodeSlice(273, 9676, 28);
		}

		static public string GetString274() {
			return StringTable.Cache[274] ?? DecodeSlice(274, 9704, 18);
		}

		static public string GetString275() {
			return StringTable.Cache[275] ?? DecodeSlice(275, 9722, 27);
		}

		static public string GetString276() {
			return StringTable.Cache[276] ?? DecodeSlice(276, 9749, 16);
		}

		static public string GetString277() {
			return StringTable.Cache[277] ?? DecodeSlice(277, 9765, 23);
		}

		static public string GetString278() {
			return StringTable.Cache[278] ?? DecodeSlice(278, 9788, 17);
		}

		static public string GetString279() {
			return StringTable.Cache[279] ?? DecodeSlice(279, 9805, 25);
		}

		static public string GetString280() {
			return StringTable.Cache[280] ?? DecodeSlice(280, 9830, 22);
		}

		static public string GetString281() {
			return StringTable.Cache[281] ?? DecodeSlice(281, 9852, 53);
		}

		static public string GetString282() {
			return StringTable.Cache[282] ?? DecodeSlice(282, 9905, 24);
		}

		/// <summary>
		/// 9929 = 9905 + 24. These 94 bytes end at 10022, which is why entry 284 begins at 10023.
		/// </summary>
		static public string GetString283() {
			return StringTable.Cache[283] ?? DecodeSlice(283, 9929, 94);
		}

		static public string GetString284() {
			// The offsets pass 10000 here. They are still plain int byte positions within
			// EncodedData and are far from int overflow.
			return StringTable.Cache[284] ?? DecodeSlice(284, 10023, 12);
		}

		static public string GetString285() {
			return StringTable.Cache[285] ?? DecodeSlice(285, 10035, 46);
		}

		static public string GetString286() {
			return StringTable.Cache[286] ?? DecodeSlice(286, 10081, 66);
		}

		static public string GetString287() {
			return StringTable.Cache[287] ?? DecodeSlice(287, 10147, 62);
		}

		static public string GetString288() {
			return StringTable.Cache[288] ?? DecodeSlice(288, 10209, 70);
		}

		static public string GetString289() {
			return StringTable.Cache[289] ?? DecodeSlice(289, 10279, 59);
		}

		static public string GetString290() {
			return StringTable.Cache[290] ?? DecodeSlice(290, 10338, 67);
		}

		/// <summary>
		/// 10405 = 10338 + 67. At 96 bytes this entry ends at 10500, and entry 292 starts at 10501.
		/// </summary>
		static public string GetString291() {
			return StringTable.Cache[291] ?? DecodeSlice(291, 10405, 96);
		}

		static public string GetString292() {
			return StringTable.Cache[292] ?? DecodeSlice(292, 10501, 6);
		}

		static public string GetString293() {
			return StringTable.Cache[293] ?? DecodeSlice(293, 10507, 21);
		}

		/// <summary>
		/// A 2-byte entry at 10528 = 10507 + 21. Entry 295 follows at 10530.
		/// </summary>
		static public string GetString294() {
			return StringTable.Cache[294] ?? DecodeSlice(294, 10528, 2);
		}

		static public string GetString295() {
			return StringTable.Cache[295] ?? DecodeSlice(295, 10530, 4);
		}

		static public string GetString296() {
			return StringTable.Cache[296] ?? DecodeSlice(296, 10534, 7);
		}

		static public string GetString297() {
			return StringTable.Cache[297] ?? DecodeSlice(297, 10541, 23);
		}

		/// <summary>
		/// Bytes 10564 to 10566. 10564 + 3 = 10567 is where entry 299 starts.
		/// </summary>
		static public string GetString298() {
			return StringTable.Cache[298] ?? DecodeSlice(298, 10564, 3);
		}

		static public string GetString299() {
			return StringTable.Cache[299] ?? DecodeSlice(299, 10567, 15);
		}

		static public string GetString300() {
			return StringTable.Cache[300] ?? DecodeSlice(300, 10582, 25);
		}

		static public string GetString301() {
			return StringTable.Cache[301] ?? DecodeSlice(301, 10607, 29);
		}

		static public string GetString302() {
			return StringTable.Cache[302] ?? DecodeSlice(302, 10636, 33);
		}

		static public string GetString303() {
			return StringTable.Cache[303] ?? DecodeSlice(303, 10669, 8);
		}

		static public string GetString304() {
			return StringTable.Cache[304] ?? DecodeSlice(304, 10677, 9);
		}

		static public string GetString305() {
			return StringTable.Cache[305] ?? DecodeSlice(305, 10686, 14);
		}

		/// <summary>
		/// 10700 = 10686 + 14. These 36 bytes end at 10735, and entry 307 starts at 10736.
		/// </summary>
		static public string GetString306() {
			return StringTable.Cache[306] ?? DecodeSlice(306, 10700, 36);
		}

		static public string GetString307() {
			return StringTable.Cache[307] ?? DecodeSlice(307, 10736, 9);
		}

		static public string GetString308() {
			return StringTable.Cache[308] ?? DecodeSlice(308, 10745, 33);
		}

		static public string GetString309() {
			return StringTable.Cache[309] ?? DecodeSlice(309, 10778, 14);
		}

		static public string GetString310() {
			return StringTable.Cache[310] ?? DecodeSlice(310, 10792, 13);
		}

		static public string GetString311() {
			return StringTable.Cache[311] ?? DecodeSlice(311, 10805, 28);
		}

		static public string GetString312() {
			return StringTable.Cache[312] ?? DecodeSlice(312, 10833, 44);
		}

		static public string GetString313() {
			return StringTable.Cache[313] ?? DecodeSlice(313, 10877, 14);
		}

		static public string GetString314() {
			return StringTable.Cache[314] ?? DecodeSlice(314, 10891, 59);
		}

		static public string GetString315() {
			return StringTable.Cache[315] ?? DecodeSlice(315, 10950, 13);
		}

		static public string GetString316() {
			return StringTable.Cache[316] ?? DecodeSlice(316, 10963, 22);
		}

		static public string GetString317() {
			return StringTable.Cache[317] ?? DecodeSlice(317, 10985, 16);
		}

		/// <summary>
		/// Entries 318 and 319 are both 58 bytes, at 11001 and 11059 (11001 + 58). Each reads its
		/// own slice, so the two can hold different text.
		/// </summary>
		static public string GetString318() {
			return StringTable.Cache[318] ?? DecodeSlice(318, 11001, 58);
		}

		/// <summary>
		/// 11059 + 58 = 11117, where entry 320 begins.
		/// </summary>
		static public string GetString319() {
			return StringTable.Cache[319] ?? DecodeSlice(319, 11059, 58);
		}

		static public string GetString320() {
			return StringTable.Cache[320] ?? DecodeSlice(320, 11117, 17);
		}

		static public string GetString321() {
			return StringTable.Cache[321] ?? DecodeSlice(321, 11134, 25);
		}

		static public string GetString322() {
			return StringTable.Cache[322] ?? DecodeSlice(322, 11159, 8);
		}

		static public string GetString323() {
			return StringTable.Cache[323] ?? DecodeSlice(323, 11167, 26);
		}

		static public string GetString324() {
			return StringTable.Cache[324] ?? DecodeSlice(324, 11193, 38);
		}

		static public string GetString325() {
			return StringTable.Cache[325] ?? DecodeSlice(325, 11231, 36);
		}

		static public string GetString326() {
			return StringTable.Cache[326] ?? DecodeSlice(326, 11267, 44);
		}

		static public string GetString327() {
			return StringTable.Cache[327] ?? DecodeSlice(327, 11311, 14);
		}

		static public string GetString328() {
			return StringTable.Cache[328] ?? DecodeSlice(328, 11325, 17);
		}

		static public string GetString329() {
			return StringTable.Cache[329] ?? DecodeSlice(329, 11342, 27);
		}

		static public string GetString330() {
			return StringTable.Cache[330] ?? DecodeSlice(330, 11369, 14);
		}

		/// <summary>
		/// 11383 = 11369 + 14. These 46 bytes end at 11428, and entry 332 starts at 11429.
		/// </summary>
		static public string GetString331() {
			return StringTable.Cache[331] ?? DecodeSlice(331, 11383, 46);
		}

		static public string GetString332() {
			return StringTable.Cache[332] ?? DecodeSlice(332, 11429, 61);
		}

		static public string GetString333() {
			return StringTable.Cache[333] ?? DecodeSlice(333, 11490, 21);
		}

		static public string GetString334() {
			return StringTable.Cache[334] ?? DecodeSlice(334, 11511, 13);
		}

		/// <summary>
		/// 11524 = 11511 + 13. These 78 bytes run to 11601, so entry 336 starts at 11602.
		/// </summary>
		static public string GetString335() {
			return StringTable.Cache[335] ?? DecodeSlice(335, 11524, 78);
		}

		static public string GetString336() {
			return StringTable.Cache[336] ?? DecodeSlice(336, 11602, 11);
		}

		static public string GetString337() {
			return StringTable.Cache[337] ?? DecodeSlice(337, 11613, 79);
		}

		static public string GetString338() {
			return StringTable.Cache[338] ?? DecodeSlice(338, 11692, 10);
		}

		static public string GetString339() {
			return StringTable.Cache[339] ?? DecodeSlice(339, 11702, 83);
		}

		static public string GetString340() {
			return StringTable.Cache[340] ?? DecodeSlice(340, 11785, 14);
		}

		/// <summary>
		/// 11799 = 11785 + 14. These 90 bytes end at 11888, and entry 342 begins at 11889.
		/// </summary>
		static public string GetString341() {
			return StringTable.Cache[341] ?? DecodeSlice(341, 11799, 90);
		}

		static public string GetString342() {
			return StringTable.Cache[342] ?? DecodeSlice(342, 11889, 17);
		}

		static public string GetString343() {
			return StringTable.Cache[343] ?? DecodeSlice(343, 11906, 64);
		}

		static public string GetString344() {
			return StringTable.Cache[344] ?? DecodeSlice(344, 11970, 13);
		}

		static public string GetString345() {
			// Entries 344 and 345 are both 13 bytes, at 11970 and 11983.
			return StringTable.Cache[345] ?? DecodeSlice(345, 11983, 13);
		}

		/// <summary>
		/// 11996 = 11983 + 13, the end of entry 345. These 33 bytes reach 12028.
		/// </summary>
		static public string GetString346() {
			return StringTable.Cache[346] ?? DecodeSlice(346, 11996, 33);
		}

		static public string GetString347() {
			return StringTable.Cache[347] ?? DecodeSlice(347, 12029, 25);
		}

		static public string GetString348() {
			return StringTable.Cache[348] ?? DecodeSlice(348, 12054, 40);
		}

		/// <summary>
		/// 12094 = 12054 + 40. These 81 bytes end at 12174, and entry 350 starts at 12175.
		/// </summary>
		static public string GetString349() {
			return StringTable.Cache[349] ?? DecodeSlice(349, 12094, 81);
		}

		static public string GetString350() {
			return StringTable.Cache[350] ?? DecodeSlice(350, 12175, 26);
		}

		/// <summary>
		/// Bytes 12201 to 12204. 12201 + 4 = 12205 is entry 352's offset.
		/// </summary>
		static public string GetString351() {
			return StringTable.Cache[351] ?? DecodeSlice(351, 12201, 4);
		}

		static public string GetString352() {
			return StringTable.Cache[352] ?? DecodeSlice(352, 12205, 12);
		}

		static public string GetString353() {
			return StringTable.Cache[353] ?? DecodeSlice(353, 12217, 10);
		}

		static public string GetString354() {
			return StringTable.Cache[354] ?? DecodeSlice(354, 12227, 19);
		}

		static public string GetString355() {
			return StringTable.Cache[355] ?? DecodeSlice(355, 12246, 17);
		}

		static public string GetString356() {
			return StringTable.Cache[356] ?? DecodeSlice(356, 12263, 16);
		}

		static public string GetString357() {
			return StringTable.Cache[357] ?? DecodeSlice(357, 12279, 13);
		}

		static public string GetString358() {
			return StringTable.Cache[358] ?? DecodeSlice(358, 12292, 17);
		}

		/// <summary>
		/// 12309 = 12292 + 17. These 24 bytes end at 12332, so entry 360 starts at 12333.
		/// </summary>
		static public string GetString359() {
			return StringTable.Cache[359] ?? DecodeSlice(359, 12309, 24);
		}

		static public string GetString360() {
			return StringTable.Cache[360] ?? DecodeSlice(360, 12333, 10);
		}

		static public string GetString361() {
			return StringTable.Cache[361] ?? DecodeSlice(361, 12343, 59);
		}

		static public string GetString362() {
			return StringTable.Cache[362] ?? DecodeSlice(362, 12402, 36);
		}

		static public string GetString363() {
			return StringTable.Cache[363] ?? DecodeSlice(363, 12438, 41);
		}

		static public string GetString364() {
			return StringTable.Cache[364] ?? DecodeSlice(364, 12479, 12);
		}

		/// <summary>
		/// A 2-byte entry at 12491 = 12479 + 12. Entry 366 follows at 12493.
		/// </summary>
		static public string GetString365() {
			return StringTable.Cache[365] ?? DecodeSlice(365, 12491, 2);
		}

		static public string GetString366() {
			return StringTable.Cache[366] ?? DecodeSlice(366, 12493, 21);
		}

		static public string GetString367() {
			return StringTable.Cache[367] ?? DecodeSlice(367, 12514, 8);
		}

		static public string GetString368() {
			// Single-byte entries appear often from here on (368, 373, 376, 387, 393). Each still
			// needs its own getter and cache slot, because they are distinct slices of the buffer.
			return StringTable.Cache[368] ?? DecodeSlice(368, 12522, 1);
		}

		/// <summary>
		/// 12523 = 12522 + 1, right after the single byte of entry 368. These 22 bytes end at
		/// 12544.
		/// </summary>
		static public string GetString369() {
			return StringTable.Cache[369] ?? DecodeSlice(369, 12523, 22);
		}

		static public string GetString370() {
			return StringTable.Cache[370] ?? DecodeSlice(370, 12545, 6);
		}

		static public string GetString371() {
			return StringTable.Cache[371] ?? DecodeSlice(371, 12551, 44);
		}

		static public string GetString372() {
			return StringTable.Cache[372] ?? DecodeSlice(372, 12595, 7);
		}

		/// <summary>
		/// One byte at 12602 = 12595 + 7. Entry 374 follows at 12603.
		/// </summary>
		static public string GetString373() {
			return StringTable.Cache[373] ?? DecodeSlice(373, 12602, 1);
		}

		static public string GetString374() {
			return StringTable.Cache[374] ?? DecodeSlice(374, 12603, 24);
		}

		static public string GetString375() {
			return StringTable.Cache[375] ?? DecodeSlice(375, 12627, 8);
		}

		static public string GetString376() {
			// One byte at 12635, after entry 375 (12627 + 8).
			return StringTable.Cache[376] ?? DecodeSlice(376, 12635, 1);
		}

		static public string GetString377() {
			return StringTable.Cache[377] ?? DecodeSlice(377, 12636, 33);
		}

		static public string GetString378() {
			return StringTable.Cache[378] ?? DecodeSlice(378, 12669, 2);
		}

		/// <summary>
		/// 12671 = 12669 + 2. These 26 bytes end at 12696, and entry 380 starts at 12697.
		/// </summary>
		static public string GetString379() {
			return StringTable.Cache[379] ?? DecodeSlice(379, 12671, 26);
		}

		static public string GetString380() {
			return StringTable.Cache[380] ?? DecodeSlice(380, 12697, 5);
		}

		static public string GetString381() {
			return StringTable.Cache[381] ?? DecodeSlice(381, 12702, 2);
		}

		static public string GetString382() {
			return StringTable.Cache[382] ?? DecodeSlice(382, 12704, 22);
		}

		static public string GetString383() {
			return StringTable.Cache[383] ?? DecodeSlice(383, 12726, 5);
		}

		/// <summary>
		/// Bytes 12731 to 12733. 12731 + 3 = 12734 is where entry 385 begins.
		/// </summary>
		static public string GetString384() {
			return StringTable.Cache[384] ?? DecodeSlice(384, 12731, 3);
		}

		static public string GetString385() {
			return StringTable.Cache[385] ?? DecodeSlice(385, 12734, 15);
		}

		static public string GetString386() {
			return StringTable.Cache[386] ?? DecodeSlice(386, 12749, 7);
		}

		static public string GetString387() {
			// One byte at 12756, after entry 386 (12749 + 7).
			return StringTable.Cache[387] ?? DecodeSlice(387, 12756, 1);
		}

		static public string GetString388() {
			return StringTable.Cache[388] ?? DecodeSlice(388, 12757, 19);
		}

		static public string GetString389() {
			return StringTable.Cache[389] ?? DecodeSlice(389, 12776, 13);
		}

		static public string GetString390() {
			return StringTable.Cache[390] ?? DecodeSlice(390, 12789, 2);
		}

		/// <summary>
		/// 12791 = 12789 + 2. These 27 bytes reach 12817, and entry 392 starts at 12818.
		/// </summary>
		static public string GetString391() {
			return StringTable.Cache[391] ?? DecodeSlice(391, 12791, 27);
		}

		static public string GetString392() {
			return StringTable.Cache[392] ?? DecodeSlice(392, 12818, 6);
		}

		static public string GetString393() {
			// One byte at 12824, after entry 392 (12818 + 6).
			return StringTable.Cache[393] ?? DecodeSlice(393, 12824, 1);
		}

		/// <summary>
		/// 12825 = 12824 + 1. At 31 bytes this entry ends at 12855, so entry 395 starts at 12856.
		/// </summary>
		static public string GetString394() {
			return StringTable.Cache[394] ?? DecodeSlice(394, 12825, 31);
		}

		/// <summary>
		/// Bytes 12856 to 12860. 12856 + 5 = 12861 is the offset of entry 396.
		/// </summary>
		static public string GetString395() {
			return StringTable.Cache[395] ?? DecodeSlice(395, 12856, 5);
		}

		/// <summary>
		/// This is the second to last slice, covering bytes 12861 and 12862. 12861 + 2 = 12863 is
		/// where the final entry, 397, starts.
		/// </summary>
		static public string GetString396() {
			return StringTable.Cache[396] ?? DecodeSlice(396, 12861, 2);
		}

		static public string GetString397() {
			// This is the last entry: bytes 12863 to 12888. EncodedData must hold at least 12889
			// bytes, and Cache needs index 397, so at least 398 slots. Adding an entry means
			// appending its bytes at 12889, growing Cache by one, and adding a getter that uses
			// the next index and offset 12889.
			return StringTable.Cache[397] ?? DecodeSlice(397, 12863, 26);
		}
	}
}
