/*
 * Fetches the address master lists for a postal code from the income-tax portal. It sends four
 * JSON POSTs to the same join endpoint, asking for locality, district, post office and state codes
 * filtered by pin_cd. Each reply's "data" array is deserialized into a typed list, and the four
 * lists are gathered into one ProfileAddressMasterData. All requests go through one static
 * Chilkat.Http that each constructor replaces, so headers set on it carry over between requests. A
 * missing response after the retry limit shows a message and ends the process.
 */
using Chilkat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace renlevik.WebApi
{
    public class ProfileMasterClass
    {
        /// <summary>
        /// Sent as the User-Agent header on every portal request.
        /// </summary>
        public static readonly string _agent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/91.0.4472.106 Safari/537.36";
        /// <summary>
        /// Static, so every instance shares one Http object, and each new ProfileMasterClass
        /// replaces it.
        /// </summary>
        private static Chilkat.Http ob;
        public static Chilkat.Http http { get => ob; set => ob = value; }

        /// <summary>
        /// If unlocking fails, the error text is shown but setup goes on. UseIEProxy makes requests
        /// follow the system proxy settings.
        /// </summary>
        public static void SetChilkatStatic()
        {
            http = new Chilkat.Http();
            bool success = http.UnlockComponent("CHILKAT_UNLOCK_CODE");
            if (!success)
                MessageBox.Show(http.LastErrorText);
            http.UseIEProxy = true;
        }
        /// <summary>
        /// _tryCount counts failed attempts, and each retry loop stops once it reaches _tryLimit.
        /// </summary>
        int _tryCount = 0,_tryLimit=5;
        public ProfileMasterClass()
        {
            SetChilkatStatic();
        }
        public ProfileAddressMasterData GetProfileAddressMasterData(string pincode)
        {
            ProfileAddressMasterData obj = new ProfileAddressMasterData();
            try
            {
                // Referer, Origin, language, accept and content-type headers are set once here and
                // apply to all four POSTs below.
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                // The pincode is inserted as a bare JSON number, so it must be digits only;
                // "110001" becomes "pin_cd":110001. requiredColumns names the fields that
                // LocalityData maps.
                string reqb = "{\"tokenName\":\"locality\",\"distinctColumnName\":\"locality_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"locality_cd\",\"locality_name\"]}";
                HttpResponse r;
                _tryCount = 0;
                // Repeats the POST until a 200 status or until the failure count reaches the
                // limit. Five null responses in a row, for example, leave the loop with r still
                // null.
                while (true)
                {
                    r = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", reqb);
                    if (r==null || r.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                        continue;
                    }
                    break;
                }
                
                if (r == null || r.StatusCode != 200)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    // Exit code 0 ends the whole application, not just this lookup.
                    Environment.Exit(0);
                }
                // The body must be a JSON object whose "data" value is an array. That array is
                // re-serialized to a string and then deserialized into the typed list.
                string dataJson = JObject.Parse(r.BodyStr).GetValue("data").ToString();
                obj.localityData = JsonConvert.DeserializeObject<List<LocalityData>>(dataJson);


                // Same request and retry pattern, asking for district codes and descriptions.
                reqb = "{\"tokenName\":\"district\",\"distinctColumnName\":\"district_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"district_cd\",\"district_desc\"]}";
                _tryCount = 0;
                while (true)
                {
                    r = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", reqb);
                    if (r == null || r.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                        continue;
                    }
                    break;
                }
                if (r == null || r.StatusCode != 200)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                dataJson = JObject.Parse(r.BodyStr).GetValue("data").ToString();
                obj.districtData = JsonConvert.DeserializeObject<List<DistrictData>>(dataJson);


                // Same pattern for post office codes and names.
                reqb = "{\"tokenName\":\"post_office\",\"distinctColumnName\":\"post_office_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"post_office_cd\",\"post_office_name\"]}";
                _tryCount = 0;
                while (true)
                {
                    r = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", reqb);
                    if (r == null || r.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                        continue;
                    }
                    break;
                }
                if (r == null || r.StatusCode != 200)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                dataJson = JObject.Parse(r.BodyStr).GetValue("data").ToString();
                obj.postOfficeData = JsonConvert.DeserializeObject<List<PostOfficeData>>(dataJson);


                // Same pattern for state codes and descriptions.
                reqb = "{\"tokenName\":\"state\",\"distinctColumnName\":\"state_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"state_cd\",\"state_desc\"]}";
                _tryCount = 0;
                while (true)
                {
                    r = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", reqb);
                    if (r == null || r.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                        continue;
                    }
                    break;
                }
                if (r == null || r.StatusCode != 200)
                {
                    MessageBox.Show("Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }
                dataJson = JObject.Parse(r.BodyStr).GetValue("data").ToString();
                obj.stateData = JsonConvert.DeserializeObject<List<StateData>>(dataJson);

                return obj;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
    /// <summary>
    /// Each list stays null until GetProfileAddressMasterData assigns it.
    /// </summary>
    public class ProfileAddressMasterData
    {
        List<LocalityData> _locality;
        List<DistrictData> _district;
        List<StateData> _state;
        List<PostOfficeData> _postoffice;
        public List<LocalityData> localityData { get => _locality; set => _locality = value; }
        public List<DistrictData> districtData { get => _district; set => _district = value; }
        public List<StateData> stateData { get => _state; set => _state = value; }
        public List<PostOfficeData> postOfficeData { get => _postoffice; set => _postoffice = value; }
    }
    /// <summary>
    /// Json.NET matches these property names to the requested columns, and the _cd values must
    /// parse as integers.
    /// </summary>
    public class LocalityData
    {
        int _locality_cd;
        string _locality_name;
        public int locality_cd { get => _locality_cd; set => _locality_cd = value; }
        public string locality_name { get => _locality_name; set => _locality_name = value; }
    }
    public class DistrictData
    {
        int _district_cd;
        string _district_desc;
        public int district_cd { get => _district_cd; set => _district_cd = value; }
        public string district_desc { get => _district_desc; set => _district_desc = value; }

    }
    public class StateData
    {
        int _state_cd;
        string _state_desc;
        public int state_cd { get => _state_cd; set => _state_cd = value; }
        public string state_desc { get => _state_desc; set => _state_desc = value; }

    }
    public class PostOfficeData
    {
        int _post_office_cd;
        string _post_office_name;
        public int post_office_cd { get => _post_office_cd; set => _post_office_cd = value; }
        public string post_office_name { get => _post_office_name; set => _post_office_name = value; }

    }



}
