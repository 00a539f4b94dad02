/*
 * Drives the income-tax portal's JSON services through a shared Chilkat HTTP session, and one
 * pre-login page through a Selenium browser. Each HTTP method first sets the same referer, origin,
 * agent and accept headers on the shared http object, then posts or puts a JSON body and parses
 * the reply with Newtonsoft. The retry loops all share the _tryCount counter against _tryLimit,
 * and each loop resets it to zero before its first attempt, so every request gets its full set of
 * retries. RegisterDsc and AddPrincipalContact call Auth before any service request. Most failure and
 * finish paths show a message box and end the whole process with Environment.Exit(0), so callers
 * never regain control on those paths.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Chilkat;
using Ionic.Zip;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;

namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {
        /// <summary>
        /// Makes four calls to the same master-data join endpoint, one each for locality, district,
        /// post office and state, all filtered by the same pincode. Each call fills one list on the
        /// result and retries until it gets a 200 reply or until _tryCount reaches _tryLimit.
        /// </summary>
        public ProfileAddressMasterData GetProfileAddressMasterData(string pincode)
        {
            ProfileAddressMasterData data = new ProfileAddressMasterData();
            try
            {
                SetStatus($"Fetching Data...Locality Details");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                // AddQuickHeader sets the header on the shared http object, so it also goes out on
                // later requests made through it.
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                // The pincode is spliced in without quotes, so it is sent as a JSON number and
                // must be digits only: pincode "110001" yields
                // "includeDependentField":{"pin_cd":110001}. requiredColumns names the code and
                // name columns that are requested.
                string postData = "{\"tokenName\":\"locality\",\"distinctColumnName\":\"locality_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"locality_cd\",\"locality_name\"]}";
                Chilkat.HttpResponse resp;
                _tryCount = 0;
                // The loop ends on a 200 reply or once the shared counter reaches the limit: with
                // _tryLimit 3 and _tryCount starting at 0, three failed posts raise the count to
                // 1, 2 and 3, and the loop breaks with the last reply kept.
                do
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", postData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null || resp.StatusCode != 200);

                // A null reply means no answer came back at all, so the user is told and the
                // process ends.
                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                // The list sits under the top-level "data" key. Its JSON text is written out again
                // and deserialized into typed entries. A reply without "data" throws here, and the
                // exception reaches the caller.
                string json = JObject.Parse(resp.BodyStr).GetValue("data").ToString();
                data.localityData = JsonConvert.DeserializeObject<List<LocalityData>>(json);

                // Same request shape as the locality call. Only tokenName, distinctColumnName and
                // requiredColumns change between the four calls.
                postData = "{\"tokenName\":\"district\",\"distinctColumnName\":\"district_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"district_cd\",\"district_desc\"]}";
                _tryCount = 0;
                do
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", postData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null || resp.StatusCode != 200);

                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                json = JObject.Parse(resp.BodyStr).GetValue("data").ToString();
                data.districtData = JsonConvert.DeserializeObject<List<DistrictData>>(json);

                // The post-office lookup uses the same pincode filter and the same shared retry
                // counter.
                postData = "{\"tokenName\":\"post_office\",\"distinctColumnName\":\"post_office_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"post_office_cd\",\"post_office_name\"]}";
                _tryCount = 0;
                do
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", postData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null || resp.StatusCode != 200);

                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                json = JObject.Parse(resp.BodyStr).GetValue("data").ToString();
                data.postOfficeData = JsonConvert.DeserializeObject<List<PostOfficeData>>(json);

                // The state lookup is the last of the four, and the result is returned only after
                // it parses.
                postData = "{\"tokenName\":\"state\",\"distinctColumnName\":\"state_cd\",\"includeTokenName\":\"pin_cd\",\"includeDependentField\":{\"pin_cd\":" + pincode + "},\"requiredColumns\":[\"state_cd\",\"state_desc\"]}";
                _tryCount = 0;
                do
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/master/getDetails/join", postData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null || resp.StatusCode != 200);

                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                json = JObject.Parse(resp.BodyStr).GetValue("data").ToString();
                data.stateData = JsonConvert.DeserializeObject<List<StateData>>(json);

                // The result is returned only when all four lookups parsed. Any exception leaves
                // the caller with no partial data.
                return data;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Posts the userProfileService request and maps the whole reply body to UserProfile.
        /// </summary>
        public UserProfile GetUserProfileData()
        {
            TimerStart();

            try
            {
                SetStatus($"Fetching User Profile Data...");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                string postData = "{\"serviceName\":\"userProfileService\"}";
                Chilkat.HttpResponse resp;
                _tryCount = 0;
                do
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", postData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null || resp.StatusCode != 200);

                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                // Unlike the master-data lookups, the whole body is mapped here, not a nested
                // "data" key.
                UserProfile obj = JsonConvert.DeserializeObject<UserProfile>(resp.BodyStr);

                return obj;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Asks the portal to send an Aadhaar OTP for the given PAN, then prompts the user for the
        /// code. The reply to the OTP request is what gets mapped to UserProfile and returned.
        /// </summary>
        public UserProfile GetAadhaarAddressData(string pan)
        {
            TimerStart();

            try
            {
                SetStatus($"Requesting Aadhaar OTP...");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                // The body carries only the service name and the PAN, quoted as a JSON string.
                string postData =
                    "{\"serviceName\":\"myProfileAadhaarDetails\",\"pan\":\"" + pan + "\"}";
                Chilkat.HttpResponse resp;
                _tryCount = 0;
                do
                {
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/validateOTP", postData);
                    if (resp == null || resp.StatusCode != 200)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null || resp.StatusCode != 200);

                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                // The comparison is exact and case-sensitive: "SUCCESS" proceeds, while "Success"
                // or a missing OTP status logs out and ends the process.
                string status = JObject.Parse(resp.BodyStr).GetValue("status").ToString();
                if (status != "SUCCESS")
                {
                    MessageBox.Show("Error in generating OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                string txnId = JObject.Parse(resp.BodyStr).GetValue("txnId").ToString();

                // InputBox returns an empty string when the user cancels or leaves the box blank.
                // Both cases log out and exit.
                string evc = Microsoft.VisualBasic.Interaction.InputBox("Pl provide the Aadhaar OTP received on phone???", "Enter EVC", "");
                if (string.IsNullOrEmpty(evc))
                {
                    MessageBox.Show("Error in getting OTP...Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                // This is mapped from the OTP request's reply body.
                UserProfile obj = JsonConvert.DeserializeObject<UserProfile>(resp.BodyStr);

                return obj;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Sends the full address request with PUT to updateEntity and shows the portal's reply.
        /// Returns true only when a message's desc contains "successfully". Error lists and
        /// unrecognised replies give false.
        /// </summary>
        public bool UpdateProfileAddressMasterData(UpdateProfileAddressRequest obj)
        {
            try
            {
                SetStatus($"Fetching Data...Locality Details");
                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.AutoAddHostHeader = true;
                http.AddQuickHeader("Origin", "https://eportal.incometax.gov.in");
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.9,en;q=0.8";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");
                // NullValueHandling.Include sends every unset property as an explicit null, so the
                // body keeps its full field set.
                string postData = JsonConvert.SerializeObject(obj,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                string resp;
                _tryCount = 0;
                do
                {
                    // PutText returns the body text, or null when the request fails outright. The
                    // status code is not checked, so any returned body ends the loop.
                    resp = http.PutText("https://eportal.incometax.gov.in/iec/servicesapi/auth/updateEntity", postData, "utf-8", "application/json", false, false);
                    if (resp == null)
                    {
                        _tryCount++;
                        if (_tryCount >= _tryLimit)
                            break;
                    }
                } while (resp == null);

                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                UpdateProfileAddressResponse responsePost = JsonConvert.DeserializeObject<UpdateProfileAddressResponse>(resp);

                // Messages take precedence over errors: if both lists are filled, only the
                // messages are shown and judged.
                if (responsePost != null && responsePost.messages != null && responsePost.messages.Count > 0)
                {
                    string msg = "";
                    for (int i = 0; i < responsePost.messages.Count; i++)
                    {
                        msg += responsePost.messages[i].desc + Environment.NewLine;
                    }

                    MessageBox.Show(msg);

                    // The match is case-sensitive on desc: "Profile updated successfully" gives
                    // true, while "Successfully updated" gives false.
                    return responsePost.messages.Exists(c => c.desc.Contains("successfully"));
                }
                else if (responsePost != null && responsePost.errors != null && responsePost.errors.Count > 0)
                {
                    string msg = "";
                    for (int i = 0; i < responsePost.errors.Count; i++)
                    {
                        // Each error becomes "errCd: errDesc" on its own line.
                        msg += responsePost.errors[i].errCd + ": " + responsePost.errors[i].errDesc + Environment.NewLine;
                    }
                    MessageBox.Show("Error in Updating Profile: " + Environment.NewLine + msg);
                    return false;
                }
                else
                    return false;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Logs in and registers the token's certificate for the PAN. It first asks whether a DSC
        /// is already registered; if so, it checks expiry and either stops or continues as a
        /// re-registration. The registration body carries the value from GetTokenHash plus
        /// certificate and contact values held in fields. Every outcome ends the process.
        /// </summary>
        public void RegisterDsc(string userName, string password, string pan)
        {
            // formName goes into the header of every request in this method and into GetTokenHash.
            string formName = "FO-052-RDSCT";
            bool isAlreadyRegistered = false;
            TimerStart();
            try
            {
                InitStatusWindow();

                CheckEmBridgeActive();

                SetStatus($"Authenticating...");
                Auth(userName, password);

                SetStatus($"Checking if DSC registered...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                // userExistsService is sent with the PAN as userInfo. A registeredDataResponse of
                // "success" is treated as already registered.
                string postData = "{\"header\":{\"formName\":\"" + formName + "\"},\"userInfo\":\"" + pan +
                                  "\",\"foreignEmailId\":\"\",\"serviceName\":\"userExistsService\"}";
                Chilkat.HttpResponse resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", postData);
                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    LogOutHttp();
                    Environment.Exit(0);
                }

                string isRegistered = JObject.Parse(resp.BodyStr).GetValue("registeredDataResponse").ToString();
                // The comparison ignores case, so "SUCCESS" and "Success" both count as
                // registered.
                if (isRegistered.Equals("success", StringComparison.CurrentCultureIgnoreCase))
                {
                    postData = "{\"header\":{\"formName\":\"" + formName + "\"},\"userInfo\":\"" + pan +
                               "\",\"foreignEmailId\":\"\",\"serviceName\":\"dscExpiry\",\"requestType\":\"dscExpiry\"}";
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", postData);
                    if (resp == null)
                    {
                        MessageBox.Show(
                            "Error in loading Portal. Check manually if website is working.");
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // A JSON boolean true prints as "True", which equals true.ToString(). Any
                    // other value, including a lowercase string "true", is taken as not expired,
                    // and the process stops.
                    string isExpired = JObject.Parse(resp.BodyStr).GetValue("dscExpired").ToString();
                    if (isExpired == true.ToString())
                    {
                        MessageBox.Show("DSC is already registered but EXPIRED...Kindly Proceed");
                        // Here isAlreadyRegistered means registered but expired. It switches
                        // requestType below from "register" to "verifyNew".
                        isAlreadyRegistered = true;
                    }
                    else
                    {
                        MessageBox.Show("DSC already registered.");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }

                // This runs after the existence checks, with the same formName and PAN used in the
                // requests.
                string hashCode = GetTokenHash(formName, pan);

                SetStatus($"Registering DSC...");
                // Token, certificate, mobile, email, IP and role values come from instance fields,
                // so _cert and _tokenName must be set before this point.
                RegisterDsc obj = new RegisterDsc()
                {
                    header = new RegisterDscHeader() { formName = formName },
                    responseData = hashCode,
                    tokenName = _tokenName,
                    certificateId = _cert.certificateId,
                    userInfo = pan,
                    loggedInPan = pan,
                    loggedInUserInfo = "",
                    commonName = _cert.commonName, // User name
                    certClass = _cert.certClass,
                    mobNo = _mobNo,
                    emailId = _emailId,
                    requestType = isAlreadyRegistered ? "verifyNew" : "register",
                    IpAddress = _ipAddress,
                    rolecode = _rolecode,
                    userName = _cert.commonName,
                    serviceName = "pkcsSignService"
                };

                postData = JsonConvert.SerializeObject(obj,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Include });
                resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", postData);
                // A null reply does not show whether registration went through. After a one-second
                // pause the existence check is repeated: "success" is reported as registered, and
                // anything else asks the user to try again.
                if (resp == null)
                {
                    Thread.Sleep(1000);
                    postData = "{\"header\":{\"formName\":\"" + formName + "\"},\"userInfo\":\"" + pan +
                               "\",\"foreignEmailId\":\"\",\"serviceName\":\"userExistsService\"}";
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/dscservices/auth/saveEntity", postData);
                    if (resp == null)
                    {
                        MessageBox.Show(
                            "Error in loading Portal. Check manually if website is working.");
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    isRegistered = JObject.Parse(resp.BodyStr).GetValue("registeredDataResponse").ToString();

                    if (isRegistered.Equals("success", StringComparison.CurrentCultureIgnoreCase))
                    {
                        MessageBox.Show("DSC registered...");
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    MessageBox.Show("No response from server... Try again...");
                    LogOutHttp();
                    Environment.Exit(0);
                }
                else
                {
                    // The reply is read as VerifyTdsReturnResponse only for its messages list. Any
                    // message at all is shown as a registration error.
                    var responsePost = JsonConvert.DeserializeObject<VerifyTdsReturnResponse>(resp.BodyStr);

                    if (responsePost != null && responsePost.messages != null && responsePost.messages.Count > 0)
                    {
                        string msg = "";
                        for (int i = 0; i < responsePost.messages.Count; i++)
                        {
                            msg += responsePost.messages[i].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error in Registering:" + Environment.NewLine + msg);
                        LogOutHttp();
                        Environment.Exit(0);
                    }

                    // With no messages, registeredDataResponse decides the outcome: "success" in
                    // any case means registered, and anything else is reported as an error.
                    isRegistered = JObject.Parse(resp.BodyStr).GetValue("registeredDataResponse").ToString();

                    if (isRegistered.Equals("success", StringComparison.CurrentCultureIgnoreCase))
                    {
                        MessageBox.Show("DSC registered successfully!!!");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                    else
                    {
                        MessageBox.Show("Error in Registering DSC!!!");
                        LogOutHttp();
                        Environment.Exit(0);
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Logs in, lists the current principal contacts, and stops if the PAN is already one of
        /// them. It then fetches the details for the PAN, asks the user to confirm and saves the
        /// contact. The saved contactFlag depends on whether the first lookup returned any
        /// contacts.
        /// </summary>
        public void AddPrincipalContact(string userName, string password, string pan)
        {
            bool isExistingPrincipal = false;
            TimerStart();
            try
            {
                InitStatusWindow();

                SetStatus($"Authenticating...");
                Auth(userName, password);

                SetStatus($"Redirecting to Regsiter DSC...");

                http.Referer = "https://eportal.incometax.gov.in/iec/foservices/";
                http.UserAgent = _agent;
                http.AcceptLanguage = "en-GB,en-US;q=0.8,en;q=0.6";
                http.Accept = "application/json, text/plain, */*";
                http.AddQuickHeader("Content-Type", "application/json");

                // Without mbrPanTan, the service returns the existing principal contacts.
                string postData = "{\"serviceName\":\"principalContactDetailService\"}";
                Chilkat.HttpResponse resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", postData);
                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                // Only a body containing "header" is parsed as a list. Any other body skips the
                // duplicate check.
                if (resp.BodyStr.Contains("header"))
                {
                    var response = JsonConvert.DeserializeObject<List<PrincipalContactDetail>>(resp.BodyStr);

                    if (response != null && response.Count > 0)
                    {
                        // Any non-empty list marks the account as already having principal
                        // contacts, whether or not this PAN is among them.
                        isExistingPrincipal = true;
                        // The PAN match is exact and case-sensitive.
                        var principalExists = response.FirstOrDefault(c => c.mbrPanTan == pan);
                        if (principalExists != null && principalExists.mbrPanTan == pan)
                        {
                            string msg = "User " + principalExists.mbrName + " (" + principalExists.mbrPanTan + ") is already added as Principal Contact.";
                            // The expiry date is added only when dscExpDate is set.
                            if (principalExists.dscExpDate.IsNotNull())
                                msg += Environment.NewLine + "DSC Expiry Date: " + principalExists.dscExpDate;
                            MessageBox.Show(msg);
                            Environment.Exit(0);
                        }
                    }
                }

                // With mbrPanTan set, the same service returns a single record for that PAN.
                postData = "{\"serviceName\":\"principalContactDetailService\",\"mbrPanTan\":\"" + pan + "\"}";
                resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/getEntity", postData);
                if (resp == null)
                {
                    MessageBox.Show(
                        "Error in loading Portal. Check manually if website is working.");
                    Environment.Exit(0);
                }

                var pcDetail = JsonConvert.DeserializeObject<PrincipalContactDetail>(resp.BodyStr);

                // A null reply ends the process here.
                if (pcDetail == null)
                {
                    MessageBox.Show("No response for selected PAN...Try again...");
                    Environment.Exit(0);
                }

                if (pcDetail.messages != null && pcDetail.messages.Exists(c => c.type == "ERROR"))
                {
                    var data = pcDetail.messages.FirstOrDefault(c => c.type == "ERROR") ?? new PrincipalContactDetailMessage();
                    MessageBox.Show("Error for PAN:" + pan + Environment.NewLine + data.desc);
                    Environment.Exit(0);
                }

                // In the confirmation text, a dscFlag of "Y" shows "Registered"; any other value,
                // including null, shows "Not Registered".
                string msgAdd = "PAN: " + pcDetail.mbrPanTan + Environment.NewLine;
                msgAdd += "Name: " + pcDetail.firstName + " " + pcDetail.lastName + Environment.NewLine;
                msgAdd += "DSC: " + (pcDetail.dscFlag == "Y" ? "Registered" : "Not Registered") + Environment.NewLine;
                if (pcDetail.dscExpDate.IsNotNull())
                    msgAdd += "DSC Expiry: " + pcDetail.dscExpDate + Environment.NewLine;

                msgAdd += Environment.NewLine;
                msgAdd += "Are you sure you want to add this person as Principal Contact";
                // Choosing No exits without saving.
                var answer = MessageBox.Show(msgAdd, "Confirmation", MessageBoxButtons.YesNo);
                if (answer == DialogResult.Yes)
                {
                    // Copies the looked-up record's fields into the save body unchanged, adding
                    // only the service name and contactFlag.
                    PrincipalContactDetailsSave data = new PrincipalContactDetailsSave();
                    data.serviceName = "principalContactDetailService";
                    data.mbrPanTan = pcDetail.mbrPanTan;
                    data.lastName = pcDetail.lastName;
                    data.firstName = pcDetail.firstName;
                    data.mbrName = pcDetail.mbrName;
                    data.dscFlag = pcDetail.dscFlag;
                    data.dscExpDate = pcDetail.dscExpDate;
                    data.everifyAuthFlag = pcDetail.everifyAuthFlag;
                    // contactFlag is "N" when contacts already existed and "Y" when none came
                    // back.
                    if(isExistingPrincipal)
                        data.contactFlag = "N";
                    else
                        data.contactFlag = "Y";
                    data.residentialStatus = pcDetail.residentialStatus;

                    // Ignore drops null fields from the body, unlike the Include used for the
                    // profile and DSC bodies.
                    postData = JsonConvert.SerializeObject(data,
                        new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    resp = http.PostJson("https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", postData);
                    if (resp == null)
                    {
                        MessageBox.Show(
                            "Error in loading Portal. Check manually if website is working.");
                        Environment.Exit(0);
                    }

                    var response = JsonConvert.DeserializeObject<PrincipalContactDetail>(resp.BodyStr);

                    if (response == null)
                    {
                        MessageBox.Show(
                            "Error in loading Portal. Check manually if website is working.");
                        Environment.Exit(0);
                    }

                    // Any ERROR message shows every message, not only the errors, and then exits.
                    if (response.messages != null && response.messages.Exists(c => c.type == "ERROR"))
                    {
                        string msg = "";
                        for (int i = 0; i < response.messages.Count; i++)
                        {
                            msg += response.messages[i].desc + Environment.NewLine;
                        }
                        MessageBox.Show("Error:" + Environment.NewLine + msg);
                        Environment.Exit(0);
                    }

                    // Without errors, the messages are joined and the trailing newline trimmed.
                    // The transaction number, when present, and the elapsed-time text are then
                    // appended.
                    if (response.messages != null && response.messages.Count > 0)
                    {
                        string msg = "";
                        for (int i = 0; i < response.messages.Count; i++)
                        {
                            msg += response.messages[i].desc + Environment.NewLine;
                        }

                        msg = msg.Trim();
                        if (response.transactionNo.IsNotNull())
                            msg += Environment.NewLine + "Transaction No: " + response.transactionNo;

                        // The timer started on entry is stopped just before _timeTakenMsg is added
                        // to the message.
                        TimerStop();
                        msg += _timeTakenMsg;

                        MessageBox.Show(msg);
                    }
                }
                else
                {
                    Environment.Exit(0);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Opens the pre-login Aadhaar-linking page in a Selenium browser, fills in the form and
        /// presses Validate, then ends the process without reading the result.
        /// </summary>
        public void LinkAadhaarPreLogin(Browser browser, string pan, string aadhaarNo, string Name, string mobileNo,
            bool flagOnlyYear)
        {
            //https://eportal.incometax.gov.in/iec/foservices/#/pre-login/bl-link-aadhaar

            try
            {
                Init(browser, "", false);
                Goto("https://eportal.incometax.gov.in/iec/foservices/#/pre-login/bl-link-aadhaar");
                MaximizeBrowser();

                // Waits up to 20 seconds for a button whose visible text is exactly "Validate",
                // the sign that the form has rendered. A timeout becomes an Exception with a short
                // message.
                WebDriverWait wait = new WebDriverWait(AutomationHelpers._browser, TimeSpan.FromSeconds(20));
                try
                {
                    wait.Until(d =>
                        d.FindElements(By.TagName("button")).Any(c => c.Text == "Validate"));
                }
                catch
                {
                    throw new Exception("Error in registration page...");
                }

                // Fields are found by the page's generated ids in form order: the PAN goes into
                // mat-input-0 and the Aadhaar number into mat-input-1.
                TypeById("mat-input-0", pan);
                TypeById("mat-input-1", aadhaarNo);
                // Name, mobile and the checkbox are filled inside an empty catch. If one is
                // missing, the rest of that block is skipped and the form is still submitted.
                try
                {
                    TypeById("mat-input-2", Name);
                    TypeById("mat-input-3", mobileNo);
                    // The checkbox is clicked only when flagOnlyYear is true; otherwise it is left
                    // as the page set it.
                    if (flagOnlyYear)
                        ClickById("mat-checkbox-1-input");
                }
                catch
                {
                }

                // The button is looked up again rather than kept from the wait. With no match,
                // nothing is clicked.
                var submit = AutomationHelpers._browser.FindElementsByTagName("button").FirstOrDefault(c => c.Text == "Validate");
                if (submit != null) submit.Click();
                // The exit follows the click at once, so the page's response is never examined.
                Environment.Exit(0);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }
}
