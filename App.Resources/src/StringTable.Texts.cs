/*
 * Supplies parameterless static accessors for StringTable entries 398 through 743. Each returns
 * the String in its own Cache slot when that slot is non-null, and otherwise whatever DecodeSlice
 * returns for the same entry. Every accessor uses one number in three places: its name, the Cache
 * index and the first DecodeSlice argument, so a copied accessor that misses one would pair one
 * entry's slot with another entry's arguments. Across the accessors, each second DecodeSlice
 * argument equals the previous accessor's second plus third, running as one unbroken chain from
 * 12889 at Text398 to 24098 after Text743. The accessors share only Cache and need no call order,
 * since each decides on its own whether to fall back.
 */
using System;
using System.Runtime.CompilerServices;

namespace Localization
{
    internal partial class StringTable
    {
        /// <summary>
        /// Text398 has the lowest second argument here, 12889; adding its third argument 27 gives
        /// 12916, which is exactly where Text399 begins, and that step repeats through every
        /// accessor down to Text743.
        /// </summary>
        public static String Text398() {
            // The right side of ?? runs only when Cache[398] is null, so once that slot holds a
            // String the DecodeSlice call is skipped; nothing in this accessor writes to Cache, so
            // whether later calls find the slot filled depends on code outside it.
            return Cache[398] ?? DecodeSlice(398, 12889, 27);
        }

        /// <summary>
        /// Text399 repeats the third argument 27 of Text398, but its second argument is 27 higher
        /// (12916 against 12889), so the two sit at neighbouring, non-overlapping places in the
        /// chain; 12916 + 27 = 12943 feeds Text400.
        /// </summary>
        public static String Text399() {
            return Cache[399] ?? DecodeSlice(399, 12916, 27);
        }

        /// <summary>
        /// 12943 + 23 = 12966, the second argument of Text401.
        /// </summary>
        public static String Text400() {
            return Cache[400] ?? DecodeSlice(400, 12943, 23);
        }

        /// <summary>
        /// Text401 carries a third argument of 64, so the chain jumps from 12966 to 13030; changing
        /// that 64 would leave a gap or overlap unless every later second argument, through
        /// Text743, is moved by the same difference.
        /// </summary>
        public static String Text401() {
            return Cache[401] ?? DecodeSlice(401, 12966, 64);
        }

        /// <summary>
        /// 13030 + 36 = 13066 for Text403, then 13066 + 41 = 13107 for Text404.
        /// </summary>
        public static String Text402() {
            return Cache[402] ?? DecodeSlice(402, 13030, 36);
        }

        public static String Text403() {
            return Cache[403] ?? DecodeSlice(403, 13066, 41);
        }

        /// <summary>
        /// With a third argument of only 12, Text404 moves the chain from 13107 to 13119.
        /// </summary>
        public static String Text404() {
            return Cache[404] ?? DecodeSlice(404, 13107, 12);
        }

        public static String Text405() {
            return Cache[405] ?? DecodeSlice(405, 13119, 35);
        }

        /// <summary>
        /// Text406 and Text407 are short steps of 8 and 3: 13154 + 8 = 13162 and 13162 + 3 = 13165,
        /// the start for Text408.
        /// </summary>
        public static String Text406() {
            return Cache[406] ?? DecodeSlice(406, 13154, 8);
        }

        public static String Text407() {
            return Cache[407] ?? DecodeSlice(407, 13162, 3);
        }

        /// <summary>
        /// 13165 + 29 = 13194, then Text409 adds 11 to reach 13205.
        /// </summary>
        public static String Text408() {
            return Cache[408] ?? DecodeSlice(408, 13165, 29);
        }

        public static String Text409() {
            return Cache[409] ?? DecodeSlice(409, 13194, 11);
        }

        /// <summary>
        /// Text410 repeats the small step of 3 seen in Text407, taking 13205 to 13208.
        /// </summary>
        public static String Text410() {
            return Cache[410] ?? DecodeSlice(410, 13205, 3);
        }

        /// <summary>
        /// 13208 + 18 = 13226 and 13226 + 14 = 13240 link Text411 through Text413.
        /// </summary>
        public static String Text411() {
            return Cache[411] ?? DecodeSlice(411, 13208, 18);
        }

        public static String Text412() {
            return Cache[412] ?? DecodeSlice(412, 13226, 14);
        }

        public static String Text413() {
            return Cache[413] ?? DecodeSlice(413, 13240, 21);
        }

        public static String Text414() {
            return Cache[414] ?? DecodeSlice(414, 13261, 12);
        }

        /// <summary>
        /// Text415 adds just 4: 13273 + 4 = 13277.
        /// </summary>
        public static String Text415() {
            return Cache[415] ?? DecodeSlice(415, 13273, 4);
        }

        public static String Text416() {
            return Cache[416] ?? DecodeSlice(416, 13277, 19);
        }

        public static String Text417() {
            return Cache[417] ?? DecodeSlice(417, 13296, 7);
        }

        public static String Text418() {
            return Cache[418] ?? DecodeSlice(418, 13303, 26);
        }

        public static String Text419() {
            return Cache[419] ?? DecodeSlice(419, 13329, 13);
        }

        /// <summary>
        /// Text420's 13342 is Text419's 13329 plus 13, and 13342 + 7 = 13349 starts Text421.
        /// </summary>
        public static String Text420() {
            return Cache[420] ?? DecodeSlice(420, 13342, 7);
        }

        public static String Text421() {
            return Cache[421] ?? DecodeSlice(421, 13349, 26);
        }

        public static String Text422() {
            return Cache[422] ?? DecodeSlice(422, 13375, 8);
        }

        public static String Text423() {
            return Cache[423] ?? DecodeSlice(423, 13383, 28);
        }

        /// <summary>
        /// 13411 + 9 = 13420, and Text425 adds 5 to reach 13425.
        /// </summary>
        public static String Text424() {
            return Cache[424] ?? DecodeSlice(424, 13411, 9);
        }

        public static String Text425() {
            return Cache[425] ?? DecodeSlice(425, 13420, 5);
        }

        public static String Text426() {
            return Cache[426] ?? DecodeSlice(426, 13425, 26);
        }

        /// <summary>
        /// 13451 + 38 = 13489 for Text428; Text429 then spans 43, from 13507 to 13550.
        /// </summary>
        public static String Text427() {
            return Cache[427] ?? DecodeSlice(427, 13451, 38);
        }

        public static String Text428() {
            return Cache[428] ?? DecodeSlice(428, 13489, 18);
        }

        public static String Text429() {
            return Cache[429] ?? DecodeSlice(429, 13507, 43);
        }

        /// <summary>
        /// Text430 and Text431 both take 36 as their third argument, and their second arguments
        /// 13550 and 13586 differ by that same 36, so each keeps its own place in the chain; the
        /// pair ends at 13622.
        /// </summary>
        public static String Text430() {
            return Cache[430] ?? DecodeSlice(430, 13550, 36);
        }

        public static String Text431() {
            return Cache[431] ?? DecodeSlice(431, 13586, 36);
        }

        public static String Text432() {
            return Cache[432] ?? DecodeSlice(432, 13622, 29);
        }

        public static String Text433() {
            return Cache[433] ?? DecodeSlice(433, 13651, 43);
        }

        public static String Text434() {
            return Cache[434] ?? DecodeSlice(434, 13694, 28);
        }

        public static String Text435() {
            return Cache[435] ?? DecodeSlice(435, 13722, 11);
        }

        public static String Text436() {
            return Cache[436] ?? DecodeSlice(436, 13733, 36);
        }

        /// <summary>
        /// 13769 + 68 = 13837, where Text438 begins.
        /// </summary>
        public static String Text437() {
            return Cache[437] ?? DecodeSlice(437, 13769, 68);
        }

        /// <summary>
        /// Text438 has the largest third argument in the first stretch, 122, so 13837 + 122 = 13959
        /// is a long jump; a wrong digit here would break the chain for every later entry.
        /// </summary>
        public static String Text438() {
            return Cache[438] ?? DecodeSlice(438, 13837, 122);
        }

        /// <summary>
        /// 13959 + 6 = 13965 for Text440.
        /// </summary>
        public static String Text439() {
            return Cache[439] ?? DecodeSlice(439, 13959, 6);
        }

        /// <summary>
        /// Text440 uses the smallest third argument seen here, 1, so Text441 begins one step later
        /// at 13966; the chain holds even at this size.
        /// </summary>
        public static String Text440() {
            return Cache[440] ?? DecodeSlice(440, 13965, 1);
        }

        /// <summary>
        /// 13966 + 22 = 13988 and 13988 + 47 = 14035 carry the chain through Text443.
        /// </summary>
        public static String Text441() {
            return Cache[441] ?? DecodeSlice(441, 13966, 22);
        }

        public static String Text442() {
            return Cache[442] ?? DecodeSlice(442, 13988, 47);
        }

        public static String Text443() {
            return Cache[443] ?? DecodeSlice(443, 14035, 36);
        }

        /// <summary>
        /// 14071 + 40 = 14111, and Text445 adds 33 for 14144.
        /// </summary>
        public static String Text444() {
            return Cache[444] ?? DecodeSlice(444, 14071, 40);
        }

        public static String Text445() {
            return Cache[445] ?? DecodeSlice(445, 14111, 33);
        }

        public static String Text446() {
            return Cache[446] ?? DecodeSlice(446, 14144, 46);
        }

        public static String Text447() {
            return Cache[447] ?? DecodeSlice(447, 14190, 13);
        }

        public static String Text448() {
            return Cache[448] ?? DecodeSlice(448, 14203, 52);
        }

        public static String Text449() {
            return Cache[449] ?? DecodeSlice(449, 14255, 35);
        }

        /// <summary>
        /// 14290 + 39 = 14329; Text451 then adds 43 to reach 14372.
        /// </summary>
        public static String Text450() {
            return Cache[450] ?? DecodeSlice(450, 14290, 39);
        }

        public static String Text451() {
            return Cache[451] ?? DecodeSlice(451, 14329, 43);
        }

        public static String Text452() {
            return Cache[452] ?? DecodeSlice(452, 14372, 37);
        }

        /// <summary>
        /// Text453 adds 62, moving from 14409 to 14471 for Text454.
        /// </summary>
        public static String Text453() {
            return Cache[453] ?? DecodeSlice(453, 14409, 62);
        }

        public static String Text454() {
            return Cache[454] ?? DecodeSlice(454, 14471, 14);
        }

        /// <summary>
        /// Text455 to Text457 step by 34, 14 and 50: 14485, 14519, 14533, then 14583.
        /// </summary>
        public static String Text455() {
            return Cache[455] ?? DecodeSlice(455, 14485, 34);
        }

        public static String Text456() {
            return Cache[456] ?? DecodeSlice(456, 14519, 14);
        }

        public static String Text457() {
            return Cache[457] ?? DecodeSlice(457, 14533, 50);
        }

        public static String Text458() {
            return Cache[458] ?? DecodeSlice(458, 14583, 11);
        }

        /// <summary>
        /// Text459 spans 70, from 14594 to 14664, the start of Text460.
        /// </summary>
        public static String Text459() {
            return Cache[459] ?? DecodeSlice(459, 14594, 70);
        }

        public static String Text460() {
            return Cache[460] ?? DecodeSlice(460, 14664, 38);
        }

        public static String Text461() {
            return Cache[461] ?? DecodeSlice(461, 14702, 55);
        }

        public static String Text462() {
            return Cache[462] ?? DecodeSlice(462, 14757, 50);
        }

        public static String Text463() {
            return Cache[463] ?? DecodeSlice(463, 14807, 56);
        }

        /// <summary>
        /// Text464 and Text465 repeat 33, and Text466 and Text467 repeat 7: 14863, 14896, 14929,
        /// 14936 and then 14943, each second argument being the one before plus that repeated
        /// value.
        /// </summary>
        public static String Text464() {
            return Cache[464] ?? DecodeSlice(464, 14863, 33);
        }

        public static String Text465() {
            return Cache[465] ?? DecodeSlice(465, 14896, 33);
        }

        public static String Text466() {
            return Cache[466] ?? DecodeSlice(466, 14929, 7);
        }

        public static String Text467() {
            return Cache[467] ?? DecodeSlice(467, 14936, 7);
        }

        public static String Text468() {
            return Cache[468] ?? DecodeSlice(468, 14943, 6);
        }

        /// <summary>
        /// 14949 + 46 = 14995 for Text470; 36 more gives 15031 for Text471.
        /// </summary>
        public static String Text469() {
            return Cache[469] ?? DecodeSlice(469, 14949, 46);
        }

        public static String Text470() {
            return Cache[470] ?? DecodeSlice(470, 14995, 36);
        }

        public static String Text471() {
            return Cache[471] ?? DecodeSlice(471, 15031, 24);
        }

        public static String Text472() {
            return Cache[472] ?? DecodeSlice(472, 15055, 11);
        }

        public static String Text473() {
            return Cache[473] ?? DecodeSlice(473, 15066, 44);
        }

        public static String Text474() {
            return Cache[474] ?? DecodeSlice(474, 15110, 15);
        }

        /// <summary>
        /// Text475 adds 92: 15125 + 92 = 15217 for Text476.
        /// </summary>
        public static String Text475() {
            return Cache[475] ?? DecodeSlice(475, 15125, 92);
        }

        public static String Text476() {
            return Cache[476] ?? DecodeSlice(476, 15217, 17);
        }

        public static String Text477() {
            return Cache[477] ?? DecodeSlice(477, 15234, 53);
        }

        public static String Text478() {
            return Cache[478] ?? DecodeSlice(478, 15287, 13);
        }

        /// <summary>
        /// 15300 + 75 = 15375, the second argument of Text480.
        /// </summary>
        public static String Text479() {
            return Cache[479] ?? DecodeSlice(479, 15300, 75);
        }

        public static String Text480() {
            return Cache[480] ?? DecodeSlice(480, 15375, 20);
        }

        public static String Text481() {
            return Cache[481] ?? DecodeSlice(481, 15395, 27);
        }

        public static String Text482() {
            return Cache[482] ?? DecodeSlice(482, 15422, 9);
        }

        public static String Text483() {
            return Cache[483] ?? DecodeSlice(483, 15431, 24);
        }

        public static String Text484() {
            return Cache[484] ?? DecodeSlice(484, 15455, 31);
        }

        public static String Text485() {
            return Cache[485] ?? DecodeSlice(485, 15486, 30);
        }

        /// <summary>
        /// Text486 and Text487 add 47 and 52: 15516, 15563, 15615.
        /// </summary>
        public static String Text486() {
            return Cache[486] ?? DecodeSlice(486, 15516, 47);
        }

        public static String Text487() {
            return Cache[487] ?? DecodeSlice(487, 15563, 52);
        }

        public static String Text488() {
            return Cache[488] ?? DecodeSlice(488, 15615, 40);
        }

        public static String Text489() {
            return Cache[489] ?? DecodeSlice(489, 15655, 7);
        }

        public static String Text490() {
            return Cache[490] ?? DecodeSlice(490, 15662, 20);
        }

        public static String Text491() {
            return Cache[491] ?? DecodeSlice(491, 15682, 16);
        }

        public static String Text492() {
            return Cache[492] ?? DecodeSlice(492, 15698, 56);
        }

        /// <summary>
        /// Text493 adds 58 and Text494 adds 54, carrying 15754 through 15812 to 15866.
        /// </summary>
        public static String Text493() {
            return Cache[493] ?? DecodeSlice(493, 15754, 58);
        }

        public static String Text494() {
            return Cache[494] ?? DecodeSlice(494, 15812, 54);
        }

        public static String Text495() {
            return Cache[495] ?? DecodeSlice(495, 15866, 15);
        }

        public static String Text496() {
            return Cache[496] ?? DecodeSlice(496, 15881, 44);
        }

        /// <summary>
        /// Text497 adds 71, from 15925 to 15996, and Text498 adds 63 more, reaching 16059.
        /// </summary>
        public static String Text497() {
            return Cache[497] ?? DecodeSlice(497, 15925, 71);
        }

        public static String Text498() {
            return Cache[498] ?? DecodeSlice(498, 15996, 63);
        }

        public static String Text499() {
            return Cache[499] ?? DecodeSlice(499, 16059, 22);
        }

        /// <summary>
        /// Text500 sits at 16081; 16081 + 29 = 16110 for Text501.
        /// </summary>
        public static String Text500() {
            return Cache[500] ?? DecodeSlice(500, 16081, 29);
        }

        public static String Text501() {
            return Cache[501] ?? DecodeSlice(501, 16110, 13);
        }

        /// <summary>
        /// Text502 takes 99, so 16123 + 99 = 16222 for Text503.
        /// </summary>
        public static String Text502() {
            return Cache[502] ?? DecodeSlice(502, 16123, 99);
        }

        public static String Text503() {
            return Cache[503] ?? DecodeSlice(503, 16222, 36);
        }

        public static String Text504() {
            return Cache[504] ?? DecodeSlice(504, 16258, 31);
        }

        public static String Text505() {
            return Cache[505] ?? DecodeSlice(505, 16289, 13);
        }

        public static String Text506() {
            return Cache[506] ?? DecodeSlice(506, 16302, 5);
        }

        public static String Text507() {
            return Cache[507] ?? DecodeSlice(507, 16307, 51);
        }

        public static String Text508() {
            return Cache[508] ?? DecodeSlice(508, 16358, 7);
        }

        public static String Text509() {
            return Cache[509] ?? DecodeSlice(509, 16365, 53);
        }

        public static String Text510() {
            return Cache[510] ?? DecodeSlice(510, 16418, 11);
        }

        /// <summary>
        /// 16429 + 92 = 16521; Text511 and Text475 share the third argument 92 at different points
        /// in the chain.
        /// </summary>
        public static String Text511() {
            return Cache[511] ?? DecodeSlice(511, 16429, 92);
        }

        public static String Text512() {
            return Cache[512] ?? DecodeSlice(512, 16521, 14);
        }

        public static String Text513() {
            return Cache[513] ?? DecodeSlice(513, 16535, 50);
        }

        public static String Text514() {
            return Cache[514] ?? DecodeSlice(514, 16585, 7);
        }

        public static String Text515() {
            return Cache[515] ?? DecodeSlice(515, 16592, 53);
        }

        public static String Text516() {
            return Cache[516] ?? DecodeSlice(516, 16645, 22);
        }

        public static String Text517() {
            return Cache[517] ?? DecodeSlice(517, 16667, 20);
        }

        /// <summary>
        /// Text518 adds 66, from 16687 to 16753.
        /// </summary>
        public static String Text518() {
            return Cache[518] ?? DecodeSlice(518, 16687, 66);
        }

        public static String Text519() {
            return Cache[519] ?? DecodeSlice(519, 16753, 36);
        }

        public static String Text520() {
            return Cache[520] ?? DecodeSlice(520, 16789, 38);
        }

        public static String Text521() {
            return Cache[521] ?? DecodeSlice(521, 16827, 8);
        }

        public static String Text522() {
            return Cache[522] ?? DecodeSlice(522, 16835, 11);
        }

        /// <summary>
        /// 16846 + 68 = 16914 for Text524.
        /// </summary>
        public static String Text523() {
            return Cache[523] ?? DecodeSlice(523, 16846, 68);
        }

        public static String Text524() {
            return Cache[524] ?? DecodeSlice(524, 16914, 24);
        }

        public static String Text525() {
            return Cache[525] ?? DecodeSlice(525, 16938, 37);
        }

        public static String Text526() {
            return Cache[526] ?? DecodeSlice(526, 16975, 11);
        }

        public static String Text527() {
            return Cache[527] ?? DecodeSlice(527, 16986, 56);
        }

        public static String Text528() {
            return Cache[528] ?? DecodeSlice(528, 17042, 24);
        }

        public static String Text529() {
            return Cache[529] ?? DecodeSlice(529, 17066, 46);
        }

        /// <summary>
        /// Text530 to Text532 step by 18, 17 and 17: 17112, 17130, 17147 and then 17164 for
        /// Text533.
        /// </summary>
        public static String Text530() {
            return Cache[530] ?? DecodeSlice(530, 17112, 18);
        }

        public static String Text531() {
            return Cache[531] ?? DecodeSlice(531, 17130, 17);
        }

        public static String Text532() {
            return Cache[532] ?? DecodeSlice(532, 17147, 17);
        }

        public static String Text533() {
            return Cache[533] ?? DecodeSlice(533, 17164, 11);
        }

        public static String Text534() {
            return Cache[534] ?? DecodeSlice(534, 17175, 16);
        }

        public static String Text535() {
            return Cache[535] ?? DecodeSlice(535, 17191, 17);
        }

        /// <summary>
        /// 17208 + 67 = 17275 for Text537.
        /// </summary>
        public static String Text536() {
            return Cache[536] ?? DecodeSlice(536, 17208, 67);
        }

        public static String Text537() {
            return Cache[537] ?? DecodeSlice(537, 17275, 12);
        }

        public static String Text538() {
            return Cache[538] ?? DecodeSlice(538, 17287, 44);
        }

        public static String Text539() {
            return Cache[539] ?? DecodeSlice(539, 17331, 36);
        }

        public static String Text540() {
            return Cache[540] ?? DecodeSlice(540, 17367, 30);
        }

        /// <summary>
        /// Text541 carries 143, the third-largest third argument here, so 17397 + 143 = 17540 for
        /// Text542.
        /// </summary>
        public static String Text541() {
            return Cache[541] ?? DecodeSlice(541, 17397, 143);
        }

        public static String Text542() {
            return Cache[542] ?? DecodeSlice(542, 17540, 16);
        }

        /// <summary>
        /// 17556 + 35 = 17591 for Text544.
        /// </summary>
        public static String Text543() {
            return Cache[543] ?? DecodeSlice(543, 17556, 35);
        }

        public static String Text544() {
            return Cache[544] ?? DecodeSlice(544, 17591, 22);
        }

        public static String Text545() {
            return Cache[545] ?? DecodeSlice(545, 17613, 33);
        }

        public static String Text546() {
            return Cache[546] ?? DecodeSlice(546, 17646, 39);
        }

        public static String Text547() {
            return Cache[547] ?? DecodeSlice(547, 17685, 46);
        }

        public static String Text548() {
            return Cache[548] ?? DecodeSlice(548, 17731, 11);
        }

        public static String Text549() {
            return Cache[549] ?? DecodeSlice(549, 17742, 36);
        }

        public static String Text550() {
            return Cache[550] ?? DecodeSlice(550, 17778, 29);
        }

        public static String Text551() {
            return Cache[551] ?? DecodeSlice(551, 17807, 7);
        }

        public static String Text552() {
            return Cache[552] ?? DecodeSlice(552, 17814, 39);
        }

        public static String Text553() {
            return Cache[553] ?? DecodeSlice(553, 17853, 14);
        }

        public static String Text554() {
            return Cache[554] ?? DecodeSlice(554, 17867, 24);
        }

        public static String Text555() {
            return Cache[555] ?? DecodeSlice(555, 17891, 9);
        }

        /// <summary>
        /// Text556 adds 148, from 17900 to 18048; only Text608 has a larger third argument in this
        /// part.
        /// </summary>
        public static String Text556() {
            return Cache[556] ?? DecodeSlice(556, 17900, 148);
        }

        /// <summary>
        /// Text557 adds 4 (18048 to 18052), then Text558 adds 107, reaching 18159.
        /// </summary>
        public static String Text557() {
            return Cache[557] ?? DecodeSlice(557, 18048, 4);
        }

        public static String Text558() {
            return Cache[558] ?? DecodeSlice(558, 18052, 107);
        }

        public static String Text559() {
            return Cache[559] ?? DecodeSlice(559, 18159, 24);
        }

        public static String Text560() {
            return Cache[560] ?? DecodeSlice(560, 18183, 69);
        }

        public static String Text561() {
            return Cache[561] ?? DecodeSlice(561, 18252, 10);
        }

        public static String Text562() {
            return Cache[562] ?? DecodeSlice(562, 18262, 61);
        }

        public static String Text563() {
            return Cache[563] ?? DecodeSlice(563, 18323, 16);
        }

        /// <summary>
        /// 18339 + 96 = 18435 for Text565.
        /// </summary>
        public static String Text564() {
            return Cache[564] ?? DecodeSlice(564, 18339, 96);
        }

        public static String Text565() {
            return Cache[565] ?? DecodeSlice(565, 18435, 12);
        }

        public static String Text566() {
            return Cache[566] ?? DecodeSlice(566, 18447, 66);
        }

        public static String Text567() {
            return Cache[567] ?? DecodeSlice(567, 18513, 7);
        }

        public static String Text568() {
            return Cache[568] ?? DecodeSlice(568, 18520, 34);
        }

        /// <summary>
        /// Text569 adds 71, moving 18554 to 18625.
        /// </summary>
        public static String Text569() {
            return Cache[569] ?? DecodeSlice(569, 18554, 71);
        }

        public static String Text570() {
            return Cache[570] ?? DecodeSlice(570, 18625, 30);
        }

        public static String Text571() {
            return Cache[571] ?? DecodeSlice(571, 18655, 39);
        }

        public static String Text572() {
            return Cache[572] ?? DecodeSlice(572, 18694, 28);
        }

        public static String Text573() {
            return Cache[573] ?? DecodeSlice(573, 18722, 26);
        }

        public static String Text574() {
            return Cache[574] ?? DecodeSlice(574, 18748, 53);
        }

        public static String Text575() {
            return Cache[575] ?? DecodeSlice(575, 18801, 43);
        }

        /// <summary>
        /// 18844 + 54 = 18898, where Text577 starts.
        /// </summary>
        public static String Text576() {
            return Cache[576] ?? DecodeSlice(576, 18844, 54);
        }

        /// <summary>
        /// Text577 and Text578 each use a third argument of 1, so their second arguments 18898 and
        /// 18899 are consecutive and Text579 begins at 18900.
        /// </summary>
        public static String Text577() {
            return Cache[577] ?? DecodeSlice(577, 18898, 1);
        }

        public static String Text578() {
            return Cache[578] ?? DecodeSlice(578, 18899, 1);
        }

        public static String Text579() {
            return Cache[579] ?? DecodeSlice(579, 18900, 6);
        }

        public static String Text580() {
            return Cache[580] ?? DecodeSlice(580, 18906, 15);
        }

        public static String Text581() {
            return Cache[581] ?? DecodeSlice(581, 18921, 6);
        }

        public static String Text582() {
            return Cache[582] ?? DecodeSlice(582, 18927, 17);
        }

        public static String Text583() {
            return Cache[583] ?? DecodeSlice(583, 18944, 23);
        }

        /// <summary>
        /// Text584 and Text585 both add 4: 18967, 18971 and then 18975 for Text586.
        /// </summary>
        public static String Text584() {
            return Cache[584] ?? DecodeSlice(584, 18967, 4);
        }

        public static String Text585() {
            return Cache[585] ?? DecodeSlice(585, 18971, 4);
        }

        public static String Text586() {
            return Cache[586] ?? DecodeSlice(586, 18975, 13);
        }

        public static String Text587() {
            return Cache[587] ?? DecodeSlice(587, 18988, 41);
        }

        public static String Text588() {
            return Cache[588] ?? DecodeSlice(588, 19029, 36);
        }

        public static String Text589() {
            return Cache[589] ?? DecodeSlice(589, 19065, 31);
        }

        public static String Text590() {
            return Cache[590] ?? DecodeSlice(590, 19096, 16);
        }

        /// <summary>
        /// Text591 adds 102: 19112 + 102 = 19214.
        /// </summary>
        public static String Text591() {
            return Cache[591] ?? DecodeSlice(591, 19112, 102);
        }

        public static String Text592() {
            return Cache[592] ?? DecodeSlice(592, 19214, 16);
        }

        public static String Text593() {
            return Cache[593] ?? DecodeSlice(593, 19230, 41);
        }

        public static String Text594() {
            return Cache[594] ?? DecodeSlice(594, 19271, 18);
        }

        public static String Text595() {
            return Cache[595] ?? DecodeSlice(595, 19289, 33);
        }

        public static String Text596() {
            return Cache[596] ?? DecodeSlice(596, 19322, 17);
        }

        /// <summary>
        /// Text597 adds 58: 19339 + 58 = 19397.
        /// </summary>
        public static String Text597() {
            return Cache[597] ?? DecodeSlice(597, 19339, 58);
        }

        public static String Text598() {
            return Cache[598] ?? DecodeSlice(598, 19397, 16);
        }

        public static String Text599() {
            return Cache[599] ?? DecodeSlice(599, 19413, 60);
        }

        /// <summary>
        /// 19473 + 16 = 19489; the third argument 16 recurs in this stretch, at Text590, Text592,
        /// Text598, Text600 and Text607.
        /// </summary>
        public static String Text600() {
            return Cache[600] ?? DecodeSlice(600, 19473, 16);
        }

        public static String Text601() {
            return Cache[601] ?? DecodeSlice(601, 19489, 44);
        }

        public static String Text602() {
            return Cache[602] ?? DecodeSlice(602, 19533, 13);
        }

        public static String Text603() {
            return Cache[603] ?? DecodeSlice(603, 19546, 42);
        }

        public static String Text604() {
            return Cache[604] ?? DecodeSlice(604, 19588, 13);
        }

        /// <summary>
        /// Text605 adds 74, from 19601 to 19675.
        /// </summary>
        public static String Text605() {
            return Cache[605] ?? DecodeSlice(605, 19601, 74);
        }

        public static String Text606() {
            return Cache[606] ?? DecodeSlice(606, 19675, 45);
        }

        public static String Text607() {
            return Cache[607] ?? DecodeSlice(607, 19720, 16);
        }

        /// <summary>
        /// Text608 has the largest third argument in this part, 189, so 19736 + 189 = 19925 for
        /// Text609.
        /// </summary>
        public static String Text608() {
            return Cache[608] ?? DecodeSlice(608, 19736, 189);
        }

        public static String Text609() {
            return Cache[609] ?? DecodeSlice(609, 19925, 36);
        }

        public static String Text610() {
            return Cache[610] ?? DecodeSlice(610, 19961, 34);
        }

        public static String Text611() {
            return Cache[611] ?? DecodeSlice(611, 19995, 13);
        }

        /// <summary>
        /// Text612 and Text614 both add 49, with Text613 adding 13 between them: 20008, 20057,
        /// 20070 and then 20119.
        /// </summary>
        public static String Text612() {
            return Cache[612] ?? DecodeSlice(612, 20008, 49);
        }

        public static String Text613() {
            return Cache[613] ?? DecodeSlice(613, 20057, 13);
        }

        public static String Text614() {
            return Cache[614] ?? DecodeSlice(614, 20070, 49);
        }

        public static String Text615() {
            return Cache[615] ?? DecodeSlice(615, 20119, 56);
        }

        /// <summary>
        /// Text616 and Text617 each add 15 (20175, 20190, 20205), and Text618 and Text619 each add
        /// 43 (20205, 20248, 20291).
        /// </summary>
        public static String Text616() {
            return Cache[616] ?? DecodeSlice(616, 20175, 15);
        }

        public static String Text617() {
            return Cache[617] ?? DecodeSlice(617, 20190, 15);
        }

        public static String Text618() {
            return Cache[618] ?? DecodeSlice(618, 20205, 43);
        }

        public static String Text619() {
            return Cache[619] ?? DecodeSlice(619, 20248, 43);
        }

        public static String Text620() {
            return Cache[620] ?? DecodeSlice(620, 20291, 45);
        }

        public static String Text621() {
            return Cache[621] ?? DecodeSlice(621, 20336, 43);
        }

        public static String Text622() {
            return Cache[622] ?? DecodeSlice(622, 20379, 18);
        }

        /// <summary>
        /// Text623 adds 126: 20397 + 126 = 20523.
        /// </summary>
        public static String Text623() {
            return Cache[623] ?? DecodeSlice(623, 20397, 126);
        }

        public static String Text624() {
            return Cache[624] ?? DecodeSlice(624, 20523, 36);
        }

        public static String Text625() {
            return Cache[625] ?? DecodeSlice(625, 20559, 36);
        }

        public static String Text626() {
            return Cache[626] ?? DecodeSlice(626, 20595, 6);
        }

        public static String Text627() {
            return Cache[627] ?? DecodeSlice(627, 20601, 68);
        }

        /// <summary>
        /// 20669 + 19 = 20688; Text629 adds 44 to reach 20732.
        /// </summary>
        public static String Text628() {
            return Cache[628] ?? DecodeSlice(628, 20669, 19);
        }

        public static String Text629() {
            return Cache[629] ?? DecodeSlice(629, 20688, 44);
        }

        public static String Text630() {
            return Cache[630] ?? DecodeSlice(630, 20732, 12);
        }

        public static String Text631() {
            return Cache[631] ?? DecodeSlice(631, 20744, 41);
        }

        /// <summary>
        /// Text632 adds 68 and Text633 adds 58: 20785, 20853, 20911.
        /// </summary>
        public static String Text632() {
            return Cache[632] ?? DecodeSlice(632, 20785, 68);
        }

        public static String Text633() {
            return Cache[633] ?? DecodeSlice(633, 20853, 58);
        }

        public static String Text634() {
            return Cache[634] ?? DecodeSlice(634, 20911, 15);
        }

        /// <summary>
        /// 20926 + 116 = 21042 for Text636.
        /// </summary>
        public static String Text635() {
            return Cache[635] ?? DecodeSlice(635, 20926, 116);
        }

        public static String Text636() {
            return Cache[636] ?? DecodeSlice(636, 21042, 36);
        }

        public static String Text637() {
            return Cache[637] ?? DecodeSlice(637, 21078, 33);
        }

        /// <summary>
        /// Text638 to Text645 alternate third arguments of 2 and 42, so every pair advances exactly
        /// 44: 21111, 21155, 21199, 21243 and then 21287 for Text646; removing one member would
        /// break that spacing and misplace all later entries unless the chain is shifted.
        /// </summary>
        public static String Text638() {
            return Cache[638] ?? DecodeSlice(638, 21111, 2);
        }

        /// <summary>
        /// 21113 + 42 = 21155, the start of Text640, matching the 44-step pattern.
        /// </summary>
        public static String Text639() {
            return Cache[639] ?? DecodeSlice(639, 21113, 42);
        }

        public static String Text640() {
            return Cache[640] ?? DecodeSlice(640, 21155, 2);
        }

        public static String Text641() {
            return Cache[641] ?? DecodeSlice(641, 21157, 42);
        }

        public static String Text642() {
            return Cache[642] ?? DecodeSlice(642, 21199, 2);
        }

        public static String Text643() {
            return Cache[643] ?? DecodeSlice(643, 21201, 42);
        }

        public static String Text644() {
            return Cache[644] ?? DecodeSlice(644, 21243, 2);
        }

        /// <summary>
        /// Text645 closes the alternating run: 21245 + 42 = 21287.
        /// </summary>
        public static String Text645() {
            return Cache[645] ?? DecodeSlice(645, 21245, 42);
        }

        /// <summary>
        /// Text646 and Text647 both add 15, taking 21287 to 21317.
        /// </summary>
        public static String Text646() {
            return Cache[646] ?? DecodeSlice(646, 21287, 15);
        }

        public static String Text647() {
            return Cache[647] ?? DecodeSlice(647, 21302, 15);
        }

        public static String Text648() {
            return Cache[648] ?? DecodeSlice(648, 21317, 46);
        }

        /// <summary>
        /// Text649, Text650 and Text651 each add 5, so their second arguments 21363, 21368 and
        /// 21373 are evenly spaced and Text652 starts at 21378.
        /// </summary>
        public static String Text649() {
            return Cache[649] ?? DecodeSlice(649, 21363, 5);
        }

        public static String Text650() {
            return Cache[650] ?? DecodeSlice(650, 21368, 5);
        }

        public static String Text651() {
            return Cache[651] ?? DecodeSlice(651, 21373, 5);
        }

        public static String Text652() {
            return Cache[652] ?? DecodeSlice(652, 21378, 50);
        }

        public static String Text653() {
            return Cache[653] ?? DecodeSlice(653, 21428, 13);
        }

        /// <summary>
        /// Text654 adds 73, from 21441 to 21514.
        /// </summary>
        public static String Text654() {
            return Cache[654] ?? DecodeSlice(654, 21441, 73);
        }

        public static String Text655() {
            return Cache[655] ?? DecodeSlice(655, 21514, 36);
        }

        public static String Text656() {
            return Cache[656] ?? DecodeSlice(656, 21550, 31);
        }

        public static String Text657() {
            return Cache[657] ?? DecodeSlice(657, 21581, 55);
        }

        public static String Text658() {
            return Cache[658] ?? DecodeSlice(658, 21636, 54);
        }

        /// <summary>
        /// Text659 adds 76, from 21690 to 21766.
        /// </summary>
        public static String Text659() {
            return Cache[659] ?? DecodeSlice(659, 21690, 76);
        }

        public static String Text660() {
            return Cache[660] ?? DecodeSlice(660, 21766, 53);
        }

        public static String Text661() {
            return Cache[661] ?? DecodeSlice(661, 21819, 23);
        }

        /// <summary>
        /// 21842 + 70 = 21912 for Text663.
        /// </summary>
        public static String Text662() {
            return Cache[662] ?? DecodeSlice(662, 21842, 70);
        }

        public static String Text663() {
            return Cache[663] ?? DecodeSlice(663, 21912, 15);
        }

        public static String Text664() {
            return Cache[664] ?? DecodeSlice(664, 21927, 39);
        }

        /// <summary>
        /// Text665 adds 71, from 21966 to 22037.
        /// </summary>
        public static String Text665() {
            return Cache[665] ?? DecodeSlice(665, 21966, 71);
        }

        public static String Text666() {
            return Cache[666] ?? DecodeSlice(666, 22037, 26);
        }

        /// <summary>
        /// 22063 + 95 = 22158 for Text668.
        /// </summary>
        public static String Text667() {
            return Cache[667] ?? DecodeSlice(667, 22063, 95);
        }

        public static String Text668() {
            return Cache[668] ?? DecodeSlice(668, 22158, 59);
        }

        public static String Text669() {
            return Cache[669] ?? DecodeSlice(669, 22217, 36);
        }

        public static String Text670() {
            return Cache[670] ?? DecodeSlice(670, 22253, 45);
        }

        public static String Text671() {
            return Cache[671] ?? DecodeSlice(671, 22298, 10);
        }

        public static String Text672() {
            return Cache[672] ?? DecodeSlice(672, 22308, 38);
        }

        public static String Text673() {
            return Cache[673] ?? DecodeSlice(673, 22346, 16);
        }

        public static String Text674() {
            return Cache[674] ?? DecodeSlice(674, 22362, 52);
        }

        public static String Text675() {
            return Cache[675] ?? DecodeSlice(675, 22414, 36);
        }

        public static String Text676() {
            return Cache[676] ?? DecodeSlice(676, 22450, 34);
        }

        public static String Text677() {
            return Cache[677] ?? DecodeSlice(677, 22484, 8);
        }

        /// <summary>
        /// 22492 + 47 = 22539 for Text679.
        /// </summary>
        public static String Text678() {
            return Cache[678] ?? DecodeSlice(678, 22492, 47);
        }

        public static String Text679() {
            return Cache[679] ?? DecodeSlice(679, 22539, 12);
        }

        public static String Text680() {
            return Cache[680] ?? DecodeSlice(680, 22551, 53);
        }

        public static String Text681() {
            return Cache[681] ?? DecodeSlice(681, 22604, 15);
        }

        public static String Text682() {
            return Cache[682] ?? DecodeSlice(682, 22619, 31);
        }

        public static String Text683() {
            return Cache[683] ?? DecodeSlice(683, 22650, 17);
        }

        public static String Text684() {
            return Cache[684] ?? DecodeSlice(684, 22667, 46);
        }

        public static String Text685() {
            return Cache[685] ?? DecodeSlice(685, 22713, 16);
        }

        public static String Text686() {
            return Cache[686] ?? DecodeSlice(686, 22729, 44);
        }

        public static String Text687() {
            return Cache[687] ?? DecodeSlice(687, 22773, 23);
        }

        public static String Text688() {
            return Cache[688] ?? DecodeSlice(688, 22796, 46);
        }

        public static String Text689() {
            return Cache[689] ?? DecodeSlice(689, 22842, 10);
        }

        /// <summary>
        /// Text690 adds 60, from 22852 to 22912.
        /// </summary>
        public static String Text690() {
            return Cache[690] ?? DecodeSlice(690, 22852, 60);
        }

        public static String Text691() {
            return Cache[691] ?? DecodeSlice(691, 22912, 16);
        }

        public static String Text692() {
            return Cache[692] ?? DecodeSlice(692, 22928, 45);
        }

        public static String Text693() {
            return Cache[693] ?? DecodeSlice(693, 22973, 22);
        }

        public static String Text694() {
            return Cache[694] ?? DecodeSlice(694, 22995, 27);
        }

        public static String Text695() {
            return Cache[695] ?? DecodeSlice(695, 23022, 54);
        }

        public static String Text696() {
            return Cache[696] ?? DecodeSlice(696, 23076, 16);
        }

        public static String Text697() {
            return Cache[697] ?? DecodeSlice(697, 23092, 20);
        }

        public static String Text698() {
            return Cache[698] ?? DecodeSlice(698, 23112, 16);
        }

        public static String Text699() {
            return Cache[699] ?? DecodeSlice(699, 23128, 26);
        }

        /// <summary>
        /// Text700 at 23154 adds 36 to reach 23190; 36 recurs as a third argument across this part,
        /// from Text402 to Text723.
        /// </summary>
        public static String Text700() {
            return Cache[700] ?? DecodeSlice(700, 23154, 36);
        }

        public static String Text701() {
            return Cache[701] ?? DecodeSlice(701, 23190, 34);
        }

        public static String Text702() {
            return Cache[702] ?? DecodeSlice(702, 23224, 9);
        }

        /// <summary>
        /// Text703 and Text704 both add 26: 23233, 23259, then 23285.
        /// </summary>
        public static String Text703() {
            return Cache[703] ?? DecodeSlice(703, 23233, 26);
        }

        public static String Text704() {
            return Cache[704] ?? DecodeSlice(704, 23259, 26);
        }

        public static String Text705() {
            return Cache[705] ?? DecodeSlice(705, 23285, 9);
        }

        public static String Text706() {
            return Cache[706] ?? DecodeSlice(706, 23294, 10);
        }

        public static String Text707() {
            return Cache[707] ?? DecodeSlice(707, 23304, 6);
        }

        public static String Text708() {
            return Cache[708] ?? DecodeSlice(708, 23310, 8);
        }

        /// <summary>
        /// Text709 adds 123: 23318 + 123 = 23441 for Text710.
        /// </summary>
        public static String Text709() {
            return Cache[709] ?? DecodeSlice(709, 23318, 123);
        }

        public static String Text710() {
            return Cache[710] ?? DecodeSlice(710, 23441, 29);
        }

        public static String Text711() {
            return Cache[711] ?? DecodeSlice(711, 23470, 14);
        }

        /// <summary>
        /// Text712 to Text719 each add between 8 and 19, so the chain moves slowly: from 23484 at
        /// Text712 it reaches 23586 at Text720, a total of 102.
        /// </summary>
        public static String Text712() {
            return Cache[712] ?? DecodeSlice(712, 23484, 10);
        }

        public static String Text713() {
            return Cache[713] ?? DecodeSlice(713, 23494, 14);
        }

        public static String Text714() {
            return Cache[714] ?? DecodeSlice(714, 23508, 19);
        }

        public static String Text715() {
            return Cache[715] ?? DecodeSlice(715, 23527, 11);
        }

        public static String Text716() {
            return Cache[716] ?? DecodeSlice(716, 23538, 12);
        }

        public static String Text717() {
            return Cache[717] ?? DecodeSlice(717, 23550, 8);
        }

        public static String Text718() {
            return Cache[718] ?? DecodeSlice(718, 23558, 17);
        }

        public static String Text719() {
            return Cache[719] ?? DecodeSlice(719, 23575, 11);
        }

        /// <summary>
        /// 23586 + 24 = 23610, then Text721 adds 20 to reach 23630.
        /// </summary>
        public static String Text720() {
            return Cache[720] ?? DecodeSlice(720, 23586, 24);
        }

        public static String Text721() {
            return Cache[721] ?? DecodeSlice(721, 23610, 20);
        }

        public static String Text722() {
            return Cache[722] ?? DecodeSlice(722, 23630, 30);
        }

        public static String Text723() {
            return Cache[723] ?? DecodeSlice(723, 23660, 36);
        }

        public static String Text724() {
            return Cache[724] ?? DecodeSlice(724, 23696, 38);
        }

        public static String Text725() {
            return Cache[725] ?? DecodeSlice(725, 23734, 12);
        }

        public static String Text726() {
            return Cache[726] ?? DecodeSlice(726, 23746, 31);
        }

        public static String Text727() {
            return Cache[727] ?? DecodeSlice(727, 23777, 30);
        }

        public static String Text728() {
            return Cache[728] ?? DecodeSlice(728, 23807, 13);
        }

        public static String Text729() {
            return Cache[729] ?? DecodeSlice(729, 23820, 9);
        }

        public static String Text730() {
            return Cache[730] ?? DecodeSlice(730, 23829, 13);
        }

        public static String Text731() {
            return Cache[731] ?? DecodeSlice(731, 23842, 10);
        }

        public static String Text732() {
            return Cache[732] ?? DecodeSlice(732, 23852, 12);
        }

        /// <summary>
        /// 23864 + 48 = 23912 for Text734.
        /// </summary>
        public static String Text733() {
            return Cache[733] ?? DecodeSlice(733, 23864, 48);
        }

        public static String Text734() {
            return Cache[734] ?? DecodeSlice(734, 23912, 18);
        }

        public static String Text735() {
            return Cache[735] ?? DecodeSlice(735, 23930, 13);
        }

        /// <summary>
        /// Text736 to Text739 add 16, 13, 15 and 16, going 23943, 23959, 23972, 23987, then 24003.
        /// </summary>
        public static String Text736() {
            return Cache[736] ?? DecodeSlice(736, 23943, 16);
        }

        public static String Text737() {
            return Cache[737] ?? DecodeSlice(737, 23959, 13);
        }

        public static String Text738() {
            return Cache[738] ?? DecodeSlice(738, 23972, 15);
        }

        public static String Text739() {
            return Cache[739] ?? DecodeSlice(739, 23987, 16);
        }

        /// <summary>
        /// Text740 uses a third argument of 1, so Text741 begins at 24004, one past 24003.
        /// </summary>
        public static String Text740() {
            return Cache[740] ?? DecodeSlice(740, 24003, 1);
        }

        /// <summary>
        /// Text741 adds 75, from 24004 to 24079.
        /// </summary>
        public static String Text741() {
            return Cache[741] ?? DecodeSlice(741, 24004, 75);
        }

        public static String Text742() {
            return Cache[742] ?? DecodeSlice(742, 24079, 14);
        }

        /// <summary>
        /// Text743 ends the chain in this part: 24093 + 5 = 24098. Across the 346 accessors from
        /// Text398, the third arguments therefore sum to 24098 - 12889 = 11209, a quick total to
        /// recheck after any edit.
        /// </summary>
        public static String Text743() {
            return Cache[743] ?? DecodeSlice(743, 24093, 5);
        }
    }
}
