/*
 * Static helpers that keep no state between calls: MD5 hex hashing, Rijndael string encryption
 * with Base64 text, a per-frame tween step and a masked raycast. It also covers particle prefab
 * spawning, one-line text files in a per-platform folder, "/Date(ms)/" parsing and single-axis
 * vector rotation. writeStringToFile and readStringFromFile both resolve their path through
 * pathForDocumentsFile, so they always meet at the same file.
 */
using System.IO;
using UnityEngine.UI;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Common
{
    public class PUtil
    {
        ///전체
        public static string CreateMD5Hash(string input)
        {
            // Produces 32 lowercase hex characters, two per hash byte. ASCII encoding turns each
            // non-ASCII character into '?', so strings differing only in such characters hash the
            // same.
            StringBuilder hash = new StringBuilder();
            using (MD5 md5hash = MD5.Create())
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5hash.ComputeHash(data);
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    hash.Append(hashBytes[i].ToString("x2"));
                }
            }
            return hash.ToString();
        }

        /// <summary>
        /// Lerps with t = time * deltaTime, which Lerp clamps to 1, and snaps once the gap is 1 or
        /// less. For example, from 0, to 10, time 5 and deltaTime 0.02 give t 0.1 and a result of
        /// 1. Repeated calls that pass the result back as from close in over frames.
        /// </summary>
        public static float TweenValue(float from, float to, float time)
        {
            if(from != to)
            {
                if(Mathf.Abs(to - from) > 1)
                {
                    from = Mathf.Lerp(from, to, time * Time.deltaTime);
                }
                else
                {
                    from = to;
                }
            }
            return from;
        }

        public static RayData RaycastHitPoz(Transform trans, Vector3 direcDown)
        {
            RaycastHit hit;
            // Leaves out layers 2, 8 and 9; layer 2 is Unity's built-in Ignore Raycast layer.
            LayerMask mask = ~((1 << 2) | (1 << 8) | (1 << 9));
            RayData rd = new RayData();

            // On a miss _isRD stays false and zoneType and poz are not set, so check it before
            // reading them.
            rd._isRD = false;
            if(Physics.Raycast(trans.position, direcDown, out hit, GameConf.rayLength, mask))
            {

                Debug.DrawRay(trans.position, direcDown * GameConf.rayLength, Color.green);
                rd.zoneType = hit.transform.name;
                rd.poz = hit.point;
                rd._isRD = true;
            }

            return rd;
        }

        /// <summary>
        /// Loads the prefab from Resources and spawns it at pos moved upPoz along dir_up; a missing
        /// prefab returns null. The prefab must hold a ParticleSystem on itself or a child, because
        /// the result is used without a check.
        /// </summary>
        public static ParticleSystem creatPs(string psName, Transform trans, Vector3 dir_up, Vector3 pos, float upPoz, Quaternion rot)
        {
            GameObject g = Resources.Load(psName) as GameObject;
            if(g != null)
                g = UnityEngine.Object.Instantiate(g, pos + (dir_up * upPoz), rot) as GameObject;
            if(g == null)
            {
                return null;
            }

            ParticleSystem particle_system = g.GetComponentInChildren<ParticleSystem>();

            if (trans != null)
            {
                // The system is reparented under trans when one is given, then set to the same
                // world position and rotation as the spawn.
                particle_system.transform.parent = trans;
            }

            particle_system.transform.position = pos + (dir_up * upPoz);
            particle_system.transform.rotation = rot;
            return particle_system;
        }

        public static void writeStringToFile(string str, string filename)
        {
            string path = pathForDocumentsFile(filename);
            // FileMode.Create replaces any existing file.
            FileStream file = new FileStream(path, FileMode.Create, System.IO.FileAccess.Write);

            StreamWriter sw = new StreamWriter(file);
            // WriteLine adds a line break, and readStringFromFile returns only the first line, so
            // a string with its own line breaks reads back cut at the first one.
            sw.WriteLine(str);
            sw.Close();
            file.Close();
        }

        public static string readStringFromFile(string filename)
        {
            string path = pathForDocumentsFile(filename);

            if (File.Exists(path))
            {
                FileStream file = new FileStream(path, FileMode.Open, System.IO.FileAccess.Read);

                StreamReader sr = new StreamReader(file);
                string line = null;

                line = sr.ReadLine();

                sr.Close();
                file.Close();
                return line;
            }
            else
            {
                // A missing file gives null, not an empty string.
                return null;
            }
        }

        public static string pathForDocumentsFile(string filename)
        {
            string path;

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Drops two path segments, so "/Work/Game/Assets" becomes "/Work", the folder
                // holding the project.
                path = Application.dataPath;
                path = path.Substring(0, path.LastIndexOf('/'));
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(path, filename);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Cuts the 5-character ending of dataPath, then the folder above it, and uses the
                // Documents folder beside that.
                path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(Path.Combine(path, "Documents"), filename);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // Uses the parent of persistentDataPath rather than that folder itself.
                path = Application.persistentDataPath;
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(path, filename);
            }
            else
            {
                path = Application.dataPath;
                return Path.Combine(path, filename);
            }
        }

        /// <summary>
        /// Rijndael in ECB mode with PKCS7 padding, returned as Base64. The UTF-8 key bytes must be
        /// 16, 24 or 32 long or setting Key throws. Decrypt needs the same key and undoes each step
        /// in reverse.
        /// </summary>
        public static string Encrypt(string str, string key)
        {
            byte[] bkey = System.Text.Encoding.UTF8.GetBytes(key);
            byte[] bstr = System.Text.Encoding.UTF8.GetBytes(str);

            System.Security.Cryptography.RijndaelManaged cipher = new System.Security.Cryptography.RijndaelManaged();
            cipher.Key = bkey;
            cipher.Mode = System.Security.Cryptography.CipherMode.ECB;
            cipher.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform ct = cipher.CreateEncryptor();
            byte[] resultBuffer = ct.TransformFinalBlock(bstr, 0, bstr.Length);
            return System.Convert.ToBase64String(resultBuffer, 0, resultBuffer.Length);
        }

        public static string Decrypt(string str, string key)
        {
            byte[] bkey = System.Text.Encoding.UTF8.GetBytes(key);
            // FromBase64String throws a FormatException on input that isn't Base64.
            byte[] bstr = System.Convert.FromBase64String(str);

            System.Security.Cryptography.RijndaelManaged cipher = new System.Security.Cryptography.RijndaelManaged();
            cipher.Key = bkey;
            cipher.Mode = System.Security.Cryptography.CipherMode.ECB;
            cipher.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            System.Security.Cryptography.ICryptoTransform ct = cipher.CreateDecryptor();
            byte[] resultBuffer = ct.TransformFinalBlock(bstr, 0, bstr.Length);
            return System.Text.Encoding.UTF8.GetString(resultBuffer);
        }

        /// <summary>
        /// 入り時間を設定（"/Date(”＋ｓｏｍｅ数値＋”)/"）
        /// </summary>
        public static System.DateTime parseDate(string str)
        {
            // Strips the wrapper and adds the milliseconds to the Unix epoch, so "/Date(1500)/"
            // gives the epoch plus 1.5 seconds, with an unspecified Kind.
            long milliSec = System.Convert.ToInt64(str.Replace("/Date(", "").Replace(")/", ""));
            System.DateTime theDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            theDate = theDate.AddMilliseconds(milliSec);
            return theDate;
        }

        public static float parseDate(string str, bool type)
        {
            long milliSec = System.Convert.ToInt64(str.Replace("/Date(", "").Replace(")/", ""));
            System.DateTime theDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            theDate = System.DateTime.SpecifyKind(theDate.AddMilliseconds(milliSec), System.DateTimeKind.Local);
            // Gives the time elapsed since the parsed moment. DateTime subtraction compares ticks
            // and ignores Kind, so this is UtcNow minus the value as parsed. type true returns
            // seconds and false returns milliseconds: a moment 2 s ago gives 2 or 2000.
            System.TimeSpan time = System.DateTime.UtcNow - theDate;
            Debug.Log("dateTime : " + theDate + " || " + System.DateTime.UtcNow + "     {}      " + time.TotalSeconds);
            if(type == true)
            {
                return (float)time.TotalSeconds;
            }
            else
            {
                return (float)time.TotalMilliseconds;
            }
        }


        /// <summary>
        /// Angle is in degrees and x is untouched; (0,1,0) rotated by 90 gives about (0,0,1).
        /// </summary>
        public static Vector3 RotateX(Vector3 v, float angle)
        {
            angle = angle * Mathf.Deg2Rad;
            float sinValue = Mathf.Sin(angle);
            float cosValue = Mathf.Cos(angle);

            float y = v.y;
            float z = v.z;

            v.y = (cosValue * y) - (sinValue * z);
            v.z = (cosValue * z) + (sinValue * y);
            return v;
        }

        /// <summary>
        /// y is untouched; (1,0,0) rotated by 90 gives about (0,0,-1).
        /// </summary>
        public static Vector3 RotateY(Vector3 v, float angle)
        {
            angle = angle * Mathf.Deg2Rad;
            float sinValue = Mathf.Sin(angle);
            float cosValue = Mathf.Cos(angle);

            float x = v.x;
            float z = v.z;

            v.x = (cosValue * x) + (sinValue * z);
            v.z = (cosValue * z) - (sinValue * x);
            return v;
        }

        /// <summary>
        /// z is untouched; (1,0,0) rotated by 90 gives about (0,1,0).
        /// </summary>
        public static Vector3 RotateZ(Vector3 v, float angle)
        {
            angle = angle * Mathf.Deg2Rad;
            float sinValue = Mathf.Sin(angle);
            float cosValue = Mathf.Cos(angle);

            float x = v.x;
            float y = v.y;

            v.x = (cosValue * x) - (sinValue * y);
            v.y = (cosValue * y) + (sinValue * x);
            return v;
        }
    }
}
