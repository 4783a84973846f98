/*
 * Verifies and activates feature licences for single-channel ECG hardware. A licence key is hex
 * text: each feature byte is XORed with the matching byte of a hex hardware ID built from the
 * hardware info and version, and a result equal to one of twelve codes grants one LicenseFeature
 * bit. AssistantLicenceSECG handles 30 feature bytes and AssistantLicenceSECG4 handles 10, each
 * followed by a 2-byte ID checksum. ActiveLicence checks a new key, folds previously held features
 * into its unused slots through mergeKey, and writes a byte record guarded by a 16-bit sum;
 * SolveFeatures later rebuilds the hex key from that record and re-verifies it through _verifyKey.
 */
namespace SingleChannelECG
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Licence scheme with 30 feature bytes; its layout constants are all derived from
    /// FEATURE_KEY_LEN, so changing that one value resizes every key and record below.
    /// </summary>
    public class AssistantLicenceSECG : SingleChannelECG.AssistantLicenseBase
    {
        private static int FEATURE_KEY_LEN = 30; // 25A：30个硬件特征码

        /// <summary>
        /// Decoded key size, 32 bytes: the feature bytes followed by a 2-byte ID checksum at offset
        /// 30.
        /// </summary>
        private static int VERIFY_KEY_LEN = FEATURE_KEY_LEN + 2;
        private static int VERIFY_KEY_IDCS_INDEX = FEATURE_KEY_LEN;
        /// <summary>
        /// With 30 feature bytes this is 64 hex characters, and the ID checksum text starts at
        /// character 60.
        /// </summary>
        private static int VERIFY_KEY_CHAR_LEN = FEATURE_KEY_LEN * 2 + 4; // 硬件特征码+完整性校验码按16进制表示
        private static int VERIFY_KEY_CHAR_IDCS_INDEX = FEATURE_KEY_LEN * 2;

        /// <summary>
        /// Stored record size, 64 bytes: the first 60 characters of the hex key as raw ASCII bytes,
        /// then a little-endian sum of those bytes, then the two ID checksum bytes in decoded form.
        /// </summary>
        public static int LICENSE_KEY_LEN = FEATURE_KEY_LEN * 2 + 2 + 2;
        /// <summary>
        /// Equals 60, so the record's checksum sits at offsets 60 and 61 and the ID checksum at 62
        /// and 63.
        /// </summary>
        private static int LICENSE_KEY_FEATURE_LEN = LICENSE_KEY_LEN - 2 - 2;
        private static int LICENSE_KEY_CHECKSUM_INDEX = LICENSE_KEY_FEATURE_LEN;
        private static int LICENSE_KEY_IDCS_INDEX = LICENSE_KEY_CHECKSUM_INDEX + 2;


        /// <summary>
        /// Reads a record written by ActiveLicence and returns the granted feature bits, or 0 when
        /// the input is missing, the record sum does not match, or the key fails verification;
        /// sLicenseKey must hold at least LICENSE_KEY_LEN bytes.
        /// </summary>
        public static UInt32 SolveFeatures(string sHWInfo, string sHWVer, byte[] sLicenseKey)
        {
            UInt32 validFeatures = 0;
            if (string.IsNullOrEmpty(sHWInfo) || sLicenseKey == null)
            {
                return validFeatures;
            }

            // The sum of 60 bytes is at most 15300, so it always fits the 16-bit little-endian
            // field it is compared with.
            UInt32 sum = 0;
            for (int i = 0; i < LICENSE_KEY_FEATURE_LEN; i++)
            {
                sum += sLicenseKey[i];
            }
            if ((sLicenseKey[LICENSE_KEY_CHECKSUM_INDEX] | (sLicenseKey[LICENSE_KEY_CHECKSUM_INDEX + 1] << 8)) != sum)
            {
                return validFeatures;
            }

            // The 60 stored bytes are the hex characters themselves, so decoding them as text
            // restores the first 60 characters of the key.
            string sKey = System.Text.Encoding.UTF8.GetString(sLicenseKey, 0, LICENSE_KEY_FEATURE_LEN);
            // The ID checksum is turned back into 4 hex characters only when both bytes are
            // non-zero; otherwise the string stays 60 characters, decodes to 30 bytes, and
            // _verifyKey rejects it for not being 32.
            if (sLicenseKey[LICENSE_KEY_IDCS_INDEX] != 0 && sLicenseKey[LICENSE_KEY_IDCS_INDEX + 1] != 0)
            {
                string sIDChecksum = SingleChannelECG.AssistantLicenseBase.cvtByteArrayToHexStr(new byte[] { sLicenseKey[LICENSE_KEY_IDCS_INDEX], sLicenseKey[LICENSE_KEY_IDCS_INDEX + 1] }, 2);
                sKey += sIDChecksum;
            }

            validFeatures = _verifyKey(sHWInfo, sHWVer, sKey);
            return validFeatures;
        }

        /// <summary>
        /// Decodes the 64-character hex key, checks its ID checksum against one computed from the
        /// hardware ID, then ORs together the feature bit of every slot; returns 0 on any length or
        /// checksum mismatch.
        /// </summary>
        private static UInt32 _verifyKey(string sHWInfo, string sHWVer, string sKey)
        {
            UInt32 validFeatures = 0;
            // Twice the needed size, so a longer key still decodes without overrunning the buffer
            // and is then rejected by the length test.
            byte[] verifyKey = new byte[VERIFY_KEY_LEN * 2];
            int len = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sKey, verifyKey);
            if (len != VERIFY_KEY_LEN)
            {
                return validFeatures;
            }

            string sID = SingleChannelECG.AssistantLicenseBase.GetHardwareID(sHWInfo, sHWVer);
            byte[] IDArray = new byte[VERIFY_KEY_LEN * 2];
            int IDLen = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sID, IDArray);
            // The ID checksum is the plain byte sum of the hardware ID plus bytes 12 and 13
            // weighted by 131 and 97; when the ID is shorter than 14 bytes those entries are still
            // zero from allocation.
            UInt32 idChecksum = 0;
            for (int i = 0; i < IDLen; i++)
            {
                idChecksum += IDArray[i];
            }
            idChecksum += (UInt16)(IDArray[12] * 131);
            idChecksum += (UInt16)(IDArray[13] * 97);

            // The key stores the ID checksum big-endian (byte 30 high, byte 31 low), the reverse
            // of the record's little-endian data sum.
            if ((verifyKey[VERIFY_KEY_IDCS_INDEX + 1] | (verifyKey[VERIFY_KEY_IDCS_INDEX] << 8)) != idChecksum)
            {
                return validFeatures;
            }

            // Slots past the end of the hardware ID reuse it cyclically through i % IDLen.
            // Example: ID byte 0x41 and key byte 0x58 give 0x19 = 25, which grants the IEC60601_25
            // bit; a result outside the twelve codes adds nothing, so such bytes act as filler.
            for (int i = 0; i < FEATURE_KEY_LEN; i++)
            {
                int value;
                if (i < IDLen)
                {
                    value = IDArray[i] ^ verifyKey[i];
                }
                else
                {
                    value = IDArray[i % IDLen] ^ verifyKey[i];
                }
                validFeatures |= solveFeatureByValue(value);
            }

            return validFeatures;
        }

        /// <summary>
        /// Activates a 64-character key. On success it fills sLicenseKey (at least LICENSE_KEY_LEN
        /// bytes) with the record SolveFeatures reads, sets existFeatures to the combined feature
        /// set and returns true; on a wrong length or a key granting nothing it returns false and
        /// leaves both ref arguments unchanged.
        /// </summary>
        public static bool ActiveLicence(string sHWInfo, string sHWVer, string key, ref UInt32 existFeatures, ref byte[] sLicenseKey)
        {
            if (key.Length != VERIFY_KEY_CHAR_LEN)
            {
                return false;
            }
            UInt32 validFeatures = _verifyKey(sHWInfo, sHWVer, key);   // 新加入的序列码中包含的特征值
            if (0 == validFeatures)
            {
                return false;
            }

            string mergedKey = key;
            if (0 != existFeatures)
            {
                // The two steps leave in existFeatures only bits held before but absent from the
                // new key. Example: existing 0b011 and new 0b110 give 0b101 after the XOR and
                // 0b001 after the AND, so the total becomes 0b111.
                UInt32 updatedFeatures = existFeatures ^ validFeatures; // 序列码、硬件ID已经包含的特征值中未包含的特征值
                existFeatures = existFeatures & updatedFeatures;        // 序列码、硬件ID已经包含的特征值中的新增特征值
                if (0 != existFeatures)
                {
                    // 新增特征值存在才需要组合序列码
                    validFeatures |= existFeatures;                     // 组合以后的总特征值
                    // Old bits are written into the new key's filler slots so one key carries both
                    // sets; the ID checksum is unchanged because it depends only on the hardware
                    // ID.
                    mergedKey = mergeKey(existFeatures, key, SingleChannelECG.AssistantLicenseBase.GetHardwareID(sHWInfo, sHWVer));
                }
            }

            // 将校验码添加到序列码中，最终结果保存到sLicenseKey中
            int sum = 0;
            // Only the first 60 characters, the hex feature bytes, are stored as ASCII; the 4 ID
            // checksum characters are stored decoded below.
            for (int i = 0; i < LICENSE_KEY_FEATURE_LEN; i++)
            {
                sLicenseKey[i] = (byte)(mergedKey[i]);
                sum += sLicenseKey[i];
            }
            // The int sum keeps only its low 16 bits, little-endian, matching the comparison in
            // SolveFeatures.
            sLicenseKey[LICENSE_KEY_CHECKSUM_INDEX] = (byte)(sum & 0xff);
            sLicenseKey[LICENSE_KEY_CHECKSUM_INDEX + 1] = (byte)((sum >> 8) & 0xff);

            byte[] IDChecksum = new byte[2];
            // The last 4 hex characters decode into exactly 2 bytes, which are the high and low
            // checksum bytes in key order.
            SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(mergedKey.Substring(VERIFY_KEY_CHAR_IDCS_INDEX), IDChecksum);
            sLicenseKey[LICENSE_KEY_IDCS_INDEX] = IDChecksum[0];
            sLicenseKey[LICENSE_KEY_IDCS_INDEX + 1] = IDChecksum[1];
            existFeatures = validFeatures;

            return true;
        }

        /// <summary>
        /// Returns a new 64-character key in which every slot that already decodes to a feature
        /// code keeps its byte, and filler slots are overwritten one by one so they decode to the
        /// codes of the bits in existFeatures; returns an empty string if sKey does not decode to
        /// 32 bytes.
        /// </summary>
        private static string mergeKey(UInt32 existFeatures, string sKey, string sID)
        {
            byte[] key = new byte[VERIFY_KEY_LEN];
            int keyLen = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sKey, key);
            if (keyLen != VERIFY_KEY_LEN)
            {
                return "";
            }

            byte[] IDArray = new byte[VERIFY_KEY_LEN * 2];
            int IDLen = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sID, IDArray);
            byte[] mergedKey = new byte[VERIFY_KEY_LEN];

            // Slots are filled in index order, and each filled slot clears one bit, so once
            // existFeatures reaches 0 the remaining slots copy the key unchanged.
            for (int i = 0; i < FEATURE_KEY_LEN; i++)   // 25A：30字节硬件特征值
            {
                int value;
                if (i < IDLen)
                {
                    value = IDArray[i] ^ key[i];
                }
                else
                {
                    value = IDArray[i % IDLen] ^ key[i];
                }

                if (isFeatureNum(value) || 0 == existFeatures)
                {
                    mergedKey[i] = key[i];
                }
                else if (0 != existFeatures)
                {
                    // Picks the code of the lowest bit that has one; bits without a code, such as
                    // IEC60601_2_26, yield 0, and the slot is then left at zero from allocation.
                    byte nRetValue = solveValueByFeature(existFeatures);
                    if (0 != nRetValue)
                    {
                        if (i < IDLen)
                        {
                            // Storing ID byte XOR code makes verification's own XOR with the same
                            // ID byte return exactly that code.
                            mergedKey[i] = (byte)(IDArray[i] ^ nRetValue);
                        }
                        else
                        {
                            mergedKey[i] = (byte)(IDArray[i % IDLen] ^ nRetValue);
                        }
                        existFeatures = existFeatures ^ solveFeatureByValue(nRetValue);
                    }
                }
            }

            //mergedKey的保留字节跟随key
            mergedKey[VERIFY_KEY_IDCS_INDEX] = key[VERIFY_KEY_IDCS_INDEX];
            mergedKey[VERIFY_KEY_IDCS_INDEX + 1] = key[VERIFY_KEY_IDCS_INDEX + 1];

            return cvtByteArrayToHexStr(mergedKey, VERIFY_KEY_LEN);
        }
    }

    /// <summary>
    /// Licence scheme with 10 feature bytes and fixed offsets; the decoded key is 12 bytes (10
    /// feature bytes plus 2 ID checksum bytes), or 10 bytes when it carries no ID checksum.
    /// </summary>
    internal class AssistantLicenceSECG4 : AssistantLicenseBase
    {

        public static int LICENSE_KEY_LEN = 24;  // 总大小24：20个特征码字符+2字节校验和+2字节ID校验码

        /// <summary>
        /// Same record check as the 30-slot scheme, using 20 ASCII hex characters, a little-endian
        /// sum at offsets 20 and 21, and ID checksum bytes at 22 and 23.
        /// </summary>
        public static UInt32 SolveFeatures(string sHWInfo, string sHWVer, byte[] sLicenseKey)
        {
            UInt32 validFeatures = 0;
            if (string.IsNullOrEmpty(sHWInfo) || sLicenseKey == null)
            {
                return validFeatures;
            }

            UInt32 sum = 0;
            for (int i = 0; i < 20; i++)
            {
                sum += sLicenseKey[i];
            }
            if ((sLicenseKey[20] | (sLicenseKey[21] << 8)) != sum)
            {
                return validFeatures;
            }

            string sKey = System.Text.Encoding.UTF8.GetString(sLicenseKey, 0, 20);
            // When either ID checksum byte is zero the key stays 20 characters and decodes to 10
            // bytes, which _verifyKey accepts without any ID checksum test.
            if (sLicenseKey[22] != 0 && sLicenseKey[23] != 0)
            {
                string sIDChecksum = SingleChannelECG.AssistantLicenseBase.cvtByteArrayToHexStr(new byte[] { sLicenseKey[22], sLicenseKey[23] }, 2);
                sKey += sIDChecksum;
            }

            validFeatures = _verifyKey(sHWInfo, sHWVer, sKey);
            return validFeatures;
        }

        /// <summary>
        /// Accepts a 12-byte key, whose big-endian checksum in bytes 10 and 11 must match the
        /// hardware ID checksum, or a 10-byte key with no checksum; any other decoded length
        /// returns 0.
        /// </summary>
        private static UInt32 _verifyKey(string sHWInfo, string sHWVer, string sKey)
        {
            UInt32 validFeatures = 0;
            byte[] verifyKey = new byte[64];    //  分配足够的字节空间
            int len = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sKey, verifyKey);

            string sID = SingleChannelECG.AssistantLicenseBase.GetHardwareID(sHWInfo, sHWVer);
            byte[] IDArray = new byte[64];      // 分配足够的字节空间
            int IDLen = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sID, IDArray);

            if (len == 12)
            {
                UInt32 idChecksum = 0;
                for (int i = 0; i < IDLen; i++)
                {
                    idChecksum += IDArray[i];
                }
                idChecksum += (UInt16)(IDArray[12] * 131);
                idChecksum += (UInt16)(IDArray[13] * 97);

                if ((verifyKey[11] | (verifyKey[10] << 8)) != idChecksum)
                {
                    return validFeatures;
                }
            }
            else if (len != 10)
            {
                return validFeatures;
            }

            // Same XOR-and-map step as the 30-slot scheme over 10 slots, with the hardware ID
            // reused cyclically when it is shorter.
            for (int i = 0; i < 10; i++)
            {
                int nValue;
                if (i < IDLen)
                {
                    nValue = IDArray[i] ^ verifyKey[i];
                }
                else
                {
                    nValue = IDArray[i % IDLen] ^ verifyKey[i];
                }
                validFeatures |= solveFeatureByValue(nValue);
            }

            return validFeatures;
        }

        /// <summary>
        /// Requires exactly 24 characters, which decode to the 12-byte form, so keys activated here
        /// always carry and pass the ID checksum.
        /// </summary>
        public static bool ActiveLicence(string sHWInfo, string sHWVer, string key, ref UInt32 existFeatures, ref byte[] sLicenseKey)
        {
            if (key.Length != LICENSE_KEY_LEN)
            {
                return false;
            }
            UInt32 validFeatures = _verifyKey(sHWInfo, sHWVer, key);   // 新加入的序列码中包含的特征值
            if (0 == validFeatures)
            {
                return false;
            }

            string mergedKey = key;
            if (0 != existFeatures)
            {
                UInt32 updatedFeatures = existFeatures ^ validFeatures;//序列码、硬件ID已经包含的特征值中未包含的特征值
                existFeatures = existFeatures & updatedFeatures;//序列码、硬件ID已经包含的特征值中的新增特征值
                if (0 != existFeatures)//新增特征值存在才需要组合序列码
                {
                    validFeatures |= existFeatures;//组合以后的总特征值
                    mergedKey = mergeKey(existFeatures, key, SingleChannelECG.AssistantLicenseBase.GetHardwareID(sHWInfo, sHWVer));
                }
            }
            // 将校验码添加到序列码中，最终结果保存到sLicenseKey中
            int sum = 0;
            // Stores the first 20 hex characters as ASCII bytes with their 16-bit sum; the last 4
            // characters become the two decoded ID checksum bytes.
            for (int i = 0; i < 20; i++)
            {
                sLicenseKey[i] = (byte)(mergedKey[i]);
                sum += sLicenseKey[i];
            }
            sLicenseKey[20] = (byte)(sum & 0xff);
            sLicenseKey[21] = (byte)((sum >> 8) & 0xff);

            byte[] IDChecksum = new byte[2];
            SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(mergedKey.Substring(20), IDChecksum);
            sLicenseKey[22] = IDChecksum[0];
            sLicenseKey[23] = IDChecksum[1];
            existFeatures = validFeatures;

            return true;
        }

        /// <summary>
        /// Builds the merged key by first writing plain feature codes, then XORing all 10 slots
        /// with the hardware ID in a second pass; a kept slot thus returns to its original key
        /// byte, and a new slot becomes ID byte XOR code. Returns an empty string unless sKey
        /// decodes to 12 bytes.
        /// </summary>
        private static string mergeKey(UInt32 existFeatures, string sKey, string sID)
        {
            byte[] key = new byte[64];
            if (SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sKey, key) != 12)
            {
                return "";
            }

            byte[] IDArray = new byte[64];
            int IDLen = SingleChannelECG.AssistantLicenseBase.cvtHexStrToByteArray(sID, IDArray);
            byte[] mergedKey = new byte[12];

            for (int i = 0; i < 10; i++)
            {
                int value;
                if (i < IDLen)
                {
                    value = IDArray[i] ^ key[i];
                }
                else
                {
                    value = IDArray[i % IDLen] ^ key[i];
                }

                if (isFeatureNum(value) || 0 == existFeatures)
                {
                    mergedKey[i] = (byte)(value);
                }
                else if (0 != existFeatures)
                {
                    byte nRetValue = solveValueByFeature(existFeatures);
                    if (0 != nRetValue)
                    {
                        // A slot left unwritten because no code remains stays zero and becomes the
                        // bare ID byte after the second pass.
                        mergedKey[i] = nRetValue;
                        existFeatures = existFeatures ^ solveFeatureByValue(nRetValue);
                    }
                }
            }
            for (int i = 0; i < 10; i++)
            {
                if (i < IDLen)
                {
                    mergedKey[i] ^= IDArray[i];
                }
                else
                {
                    mergedKey[i] ^= IDArray[i % IDLen];
                }
            }

            mergedKey[10] = key[10];
            mergedKey[11] = key[11];

            return cvtByteArrayToHexStr(mergedKey, 12);
        }
    }

    public class AssistantLicenseBase
    {
        /// <summary>
        /// Each feature is a single bit, so a licence's features combine into one UInt32; the Do
        /// aliases share values with the first three members.
        /// </summary>
        [Flags]
        public enum LicenseFeature : uint
        {
            Nothing = 0,
            /// <summary>
            /// IEC60601_2_26 at bit 9 has no code in solveFeatureByValue, solveValueByFeature or
            /// isFeatureNum, so no key can grant it through this path, although GetLicenseFeatures
            /// still names it.
            /// </summary>
            eLicense_IEC60601_25 = 1 << 0,
            eLicense_IEC60601_2_27 = 1 << 1,
            eLicense_IEC60601_2_47 = 1 << 2,
            eLicense_YY_1079_2008 = 1 << 3,
            eLicense_YY_1139_2013 = 1 << 4,
            eLicense_YY_0782_2010 = 1 << 5,
            eLicense_YY_0885_2013 = 1 << 6,
            eLicense_JJG_760_2003 = 1 << 7,
            eLicense_JJG_1042_2008 = 1 << 8,
            eLicense_IEC60601_2_26 = 1 << 9,
            eLicense_GB_10793_2020 = 1 << 10,
            eLicense_GB_9706_25_2020 = 1 << 11,
            eLicense_YY_0885_2020 = 1 << 12,
            Do225 = eLicense_IEC60601_25,
            Do227 = eLicense_IEC60601_2_27,
            Do247 = eLicense_IEC60601_2_47,
        }

        /// <summary>
        /// Maps a decoded slot value to its single feature bit; any value not listed returns 0 and
        /// contributes nothing to an OR.
        /// </summary>
        protected static UInt32 solveFeatureByValue(int nValue)
        {
            if (nValue == 25)
            {
                return (UInt32)LicenseFeature.eLicense_IEC60601_25;
            }
            else if (nValue == 27)
            {
                return (UInt32)LicenseFeature.eLicense_IEC60601_2_27;
            }
            else if (nValue == 47)
            {
                return (UInt32)LicenseFeature.eLicense_IEC60601_2_47;
            }
            else if (nValue == 99)
            {
                return (UInt32)LicenseFeature.eLicense_YY_1079_2008;
            }
            else if (nValue == 98)
            {
                return (UInt32)LicenseFeature.eLicense_YY_1139_2013;
            }
            else if (nValue == 97)
            {
                return (UInt32)LicenseFeature.eLicense_YY_0782_2010;
            }
            else if (nValue == 96)
            {
                return (UInt32)LicenseFeature.eLicense_YY_0885_2013;
            }
            else if (nValue == 200)
            {
                return (UInt32)LicenseFeature.eLicense_JJG_760_2003;
            }
            else if (nValue == 202)
            {
                return (UInt32)LicenseFeature.eLicense_JJG_1042_2008;
            }
            else if (nValue == 131)
            {
                return (UInt32)LicenseFeature.eLicense_GB_10793_2020;
            }
            else if (nValue == 132)
            {
                return (UInt32)LicenseFeature.eLicense_GB_9706_25_2020;
            }
            else if (nValue == 133)
            {
                return (UInt32)LicenseFeature.eLicense_YY_0885_2020;
            }
            return 0;
        }

        /// <summary>
        /// Inverse of solveFeatureByValue for the first set bit in the listed order, starting at
        /// bit 0; returns 0 when no set bit has a code.
        /// </summary>
        protected static byte solveValueByFeature(UInt32 existFeatures)
        {
            if ((existFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_25) != 0)
            {
                return 25;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_2_27) != 0)
            {
                return 27;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_2_47) != 0)
            {
                return 47;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_YY_1079_2008) != 0)
            {
                return 99;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_YY_1139_2013) != 0)
            {
                return 98;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_YY_0782_2010) != 0)
            {
                return 97;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_YY_0885_2013) != 0)
            {
                return 96;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_JJG_760_2003) != 0)
            {
                return 200;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_JJG_1042_2008) != 0)
            {
                return 202;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_GB_10793_2020) != 0)
            {
                return 131;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_GB_9706_25_2020) != 0)
            {
                return 132;
            }
            else if ((existFeatures & (UInt32)LicenseFeature.eLicense_YY_0885_2020) != 0)
            {
                return 133;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// True for exactly the twelve values solveFeatureByValue maps, so mergeKey keeps those
        /// slots and treats all others as free.
        /// </summary>
        protected static Boolean isFeatureNum(int nValue)
        {
            if (nValue == 25 ||
                nValue == 27 ||
                nValue == 47 ||
                nValue == 99 ||
                nValue == 98 ||
                nValue == 97 ||
                nValue == 96 ||
                nValue == 200 ||
                nValue == 202 ||
                nValue == 131 ||
                nValue == 132 ||
                nValue == 133)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lists the names of the set bits in ascending bit order; unknown bits are ignored, and 0
        /// gives an empty list.
        /// </summary>
        public static List<string> GetLicenseFeatures(UInt32 s_LicenseFeatures)
        {
            List<string> features = new List<string>();
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_25) != 0)
            {
                features.Add("IEC60601_2_25");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_2_27) != 0)
            {
                features.Add("IEC60601_2_27");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_2_47) != 0)
            {
                features.Add("IEC60601_2_47");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_YY_1079_2008) != 0)
            {
                features.Add("YY_1079_2008");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_YY_1139_2013) != 0)
            {
                features.Add("YY_1139_2013");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_YY_0782_2010) != 0)
            {
                features.Add("YY_0782_2010");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_YY_0885_2013) != 0)
            {
                features.Add("YY_0885_2013");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_JJG_760_2003) != 0)
            {
                features.Add("JJG_760_2003");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_JJG_1042_2008) != 0)
            {
                features.Add("JJG_1042_2008");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_IEC60601_2_26) != 0)
            {
                features.Add("IEC60601_2_26");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_GB_10793_2020) != 0)
            {
                features.Add("GB_10793_2020");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_GB_9706_25_2020) != 0)
            {
                features.Add("GB_9706_25_2020");
            }
            if ((s_LicenseFeatures & (UInt32)LicenseFeature.eLicense_YY_0885_2020) != 0)
            {
                features.Add("YY_0885_2020");
            }
            return features;
        }

        /// <summary>
        /// Encodes the low byte of each character of sHWInfo, then of sHWVer, as two upper-case hex
        /// digits; example "A1" gives "4131". Returns an empty string if either input is null or
        /// empty.
        /// </summary>
        public static string GetHardwareID(string sHWInfo, string sHWVer)
        {
            string sHardwareID = "";
            if (string.IsNullOrEmpty(sHWInfo) || string.IsNullOrEmpty(sHWVer))
            {
                return sHardwareID;
            }
            for (int i = 0; i < sHWInfo.Length; i++)
            {
                byte c = (byte)sHWInfo[i];
                if ((c >> 4) > 9)
                {
                    sHardwareID += ((char)((c >> 4) - 10 + 'A')).ToString();
                }
                else
                {
                    sHardwareID += ((char)((c >> 4) + '0')).ToString();
                }
                if ((c & 0x0f) > 9)
                {
                    sHardwareID += ((char)((c & 0x0f) - 10 + 'A')).ToString();
                }
                else
                {
                    sHardwareID += ((char)((c & 0x0f) + '0')).ToString();
                }
            }
            for (int i = 0; i < sHWVer.Length; i++)
            {
                byte c = (byte)sHWVer[i];
                if ((c >> 4) > 9)
                {
                    sHardwareID += ((char)((c >> 4) - 10 + 'A')).ToString();
                }
                else
                {
                    sHardwareID += ((char)((c >> 4) + '0')).ToString();
                }
                if ((c & 0x0f) > 9)
                {
                    sHardwareID += ((char)((c & 0x0f) - 10 + 'A')).ToString();
                }
                else
                {
                    sHardwareID += ((char)((c & 0x0f) + '0')).ToString();
                }
            }
            return sHardwareID;
        }

        /// <summary>
        /// Packs pairs of hex characters into bytes, high nibble first, and returns the number of
        /// complete bytes; result must have room for Length / 2 bytes, plus one when the length is
        /// odd. Example: "1A3" writes 0x1A and 0x30 and returns 1, since a trailing odd character
        /// is written but not counted.
        /// </summary>
        protected static int cvtHexStrToByteArray(string hexStr, byte[] result)
        {
            bool oddBit = true;
            int byteCount = 0;
            for (int i = 0; i < hexStr.Length; i++)
            {
                if (oddBit)
                {
                    result[byteCount] = (byte)(cvtHexCharToByte(hexStr[i]) << 4);
                    oddBit = false;
                }
                else
                {
                    result[byteCount] |= cvtHexCharToByte(hexStr[i]);
                    oddBit = true;
                    byteCount++;
                }
            }
            return byteCount;
        }
        protected static byte cvtHexCharToByte(char hexChar)
        {
            if ((hexChar >= '0') && (hexChar <= '9'))
                return (byte)(hexChar - '0');
            if ((hexChar >= 'A') && (hexChar <= 'F'))
                return (byte)(10 + (hexChar - 'A'));
            if ((hexChar >= 'a') && (hexChar <= 'f'))
                return (byte)(10 + (hexChar - 'a'));
            // Any character that is not a hex digit decodes as 15 instead of failing.
            return 15;
        }

        /// <summary>
        /// Writes the first size bytes as upper-case hex, two characters per byte, high nibble
        /// first.
        /// </summary>
        protected static string cvtByteArrayToHexStr(byte[] byteArray, int size)
        {
            string hexStr = "";
            byte high;
            byte low;
            for (int i = 0; i < size; i++)
            {
                high = (byte)(byteArray[i] >> 4);
                hexStr += cvtByteToHexChar(high).ToString();
                low = (byte)(byteArray[i] & 0x0F);
                hexStr += cvtByteToHexChar(low).ToString();
            }
            return hexStr;
        }

        protected static char cvtByteToHexChar(byte value)
        {
            // 48 and 65 are the character codes of '0' and 'A'; values above 15 cannot come from a
            // nibble and fall back to '0'.
            if (value < 10)
                return (char)(48 + value);
            if (value < 16)
                return (char)(65 + (value - 10));
            return '0';
        }
    }
}
