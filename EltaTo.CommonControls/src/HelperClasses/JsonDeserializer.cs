/*
 * Static JSON helpers built on Newtonsoft.Json for URLs, files and strings. Parse failures in the
 * URL and string methods return default(T), and a failed Serialize returns null. Download errors,
 * and any error in the file-based methods, propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace EltaTo.CommonControls.HelperClasses
{
    public class JsonDeserializer<T>
    {
        public static T DeserializeJsonFromUrl(string url)
        {
            using (WebClient w = new WebClient())
            {
                // Only the deserialization below is inside the try, so a failed download throws
                // out of this method.
                var data = w.DownloadData(url);
                var json = Encoding.UTF8.GetString(data);

                try
                {
                    return JsonConvert.DeserializeObject<T>(json);
                }
                catch (Exception e)
                {

                    return default(T);
                }
            }
        }
        public static List<T> DeserializeJsonFromPathList(string path)
        {
            
            return JsonConvert.DeserializeObject<List<T>>(File.ReadAllText(path));
        }
         public static T DeserializeJsonFromPath(string path)
        {
            
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }  
 public static T DeserializeJson(string json)
        {

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {

                return default(T);
            }

        }
 public static string Serialize(object json)
        {

            try
            {
                return JsonConvert.SerializeObject(json);
            }
            catch (Exception e)
            {

                return null;
            }

        }
    }
}
