/*
 * Automates three tax services for one taxpayer. DownloadTisSaleDetailsOfPdf works over plain
 * HTTP: it logs in with Auth, gets a handoff (param1..param3) from the e-filing portal, trades it
 * for a bearer token on the AIS side, then downloads the TIS JSON, repairs its array nesting and
 * writes a summary CSV and a detail CSV. RequestForm26As and DownloadForm26AsRequest drive a
 * Selenium browser through the deduction portal login, pausing for the user to type the captcha,
 * then either submit a statement request and save its number or check a request's status and fetch
 * the file. DownloadF26AsZipFile reuses that browser's cookies and user agent on a direct servlet
 * call, so it must run while the browser is still logged in. The public entry points end the
 * process with Environment.Exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;


namespace DorriRex.IncomeTaxNewSite
{
    public partial class IncomeTaxNewAutomation : AutomationHelpers
    {

        /// <summary>
        /// Every path ends in Environment.Exit, so callers never get control back; any exception
        /// lands in the final catch, which shows its message and exits. The steps depend on each
        /// other in order: Auth, the saveEntity handoff, the token exchange, then the TIS download,
        /// each using values from the previous reply.
        /// </summary>
        public void DownloadTisSaleDetailsOfPdf( string userName, string password, string pan, string finYr, string outputFolder )
        {
            TimerStart( );
            try
            {
                if ( !Directory.Exists( outputFolder ) )
                    Directory.CreateDirectory( outputFolder );

                InitStatusWindow( );

                SetStatus( "Authenticating..." );

                Auth( userName, password );

                // With CookieDir set to "memory", Chilkat keeps cookies in memory for the later
                // calls on this http object.
                http.CookieDir = "memory";


                http.AutoAddHostHeader = true;


                SetStatus( "Redirecting to AIS Portal..." );


                http.Referer = "https://eportal.incometax.gov.in/";

                http.UserAgent = _agent;

                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/avif,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3;q=0.9";

                http.AddQuickHeader( "Content-Type", "application/json" );

                // The saveEntity request names the AIS integration service; its reply carries
                // param1, param2 and param3, the only values passed from the e-filing login to the
                // AIS portal.
                string body = "{\"header\":{\"formName\":\"FO-042-CPRS\"},\"serviceName\":\"aisIntegrationService\"}";
                var response = http.PostJson( "https://eportal.incometax.gov.in/iec/servicesapi/auth/saveEntity", body );

                // A null response counts as a failed call: the user is told, the HTTP session is
                // logged out and the process exits.
                if ( response == null )
                {
                    MessageBox.Show( "Error in fetching info...Try again..." );
                    LogOutHttp();
                    Environment.Exit( 0 );
                }

                SetStatus( "Redirecting to AIS Portal...Authenticating" );

                // Each param is read from the same body; a missing key makes the indexer return
                // null, so ToString throws and the outer catch reports it.
                string param1 = JObject.Parse( response.BodyStr )[ "param1" ].ToString( );

                string param2 = JObject.Parse( response.BodyStr )[ "param2" ].ToString( );

                string param3 = JObject.Parse( response.BodyStr )[ "param3" ].ToString( );

                if ( param1.IsNull() || param2.IsNull() || param3.IsNull() )
                {
                    MessageBox.Show("Error in authenticating to AIS Portal. Try again...");
                    Environment.Exit(0);
                }

                SetStatus( "Redirected to AIS..." );

                // AIS endpoints get their own Referer, Origin and app credential headers; the same
                // set is added again after the token exchange, this time with Authorization.
                http.AddQuickHeader( "Referer", "https://ais.insight.gov.in/" );

                http.AddQuickHeader( "Origin", "https://ais.insight.gov.in" );

                http.AddQuickHeader( "Accept-Encoding", "gzip, deflate, br" );

                http.AddQuickHeader( "app_id", "YOUR_APP_ID" );

                http.AddQuickHeader( "app_key", "YOUR_APP_KEY" );

                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";

                http.AddQuickHeader( "Content-Type", "application/json" );

                // The three handoff values are posted back as a JSON body built by string
                // concatenation.
                body =@"{""param3"":""" + param3 + @""",""param2"":""" + param2 + @""",""param1"":""" + param1 + @"""}";

                response = http.PostJson( "https://portal-auth.insight.gov.in/auth/portal/eFiling/userDetails", body );

                // Only this second reply is parsed: the token at data.accessToken gets a "Bearer "
                // prefix and is sent as Authorization on every later AIS call. A missing data
                // object throws into the outer catch.
                response = http.PostJson( "https://portal-auth.insight.gov.in/auth/portal/eFiling/accessToken", body );

                string accessTkn = "Bearer " + JObject.Parse( response.BodyStr )[ "data" ][ "accessToken" ].ToString( );

                http.AddQuickHeader( "Referer", "https://ais.insight.gov.in/" );

                http.AddQuickHeader( "Origin", "https://ais.insight.gov.in" );

                http.AddQuickHeader( "Accept-Encoding", "gzip, deflate, br" );

                http.AddQuickHeader( "app_id", "YOUR_APP_ID" );

                http.AddQuickHeader( "app_key", "YOUR_APP_KEY" );

                http.AcceptLanguage = "en-US,en;q=0.9";
                http.Accept = "application/json, text/plain, */*";

                http.AddQuickHeader( "Content-Type", "application/json" );

                http.AddQuickHeader( "Authorization", accessTkn );

                // The general-info call sends the PAN as both pan and loggedInPan; its reply is
                // used only to see whether any data elements exist.
                body = @"{""pan"":""" + pan + @""",""platform"":""web"",""financialYear"":"""
                      + @""",""deviceId"":"""",""loggedInPan"":""" + pan + @"""}";

                response = http.PostJson( "https://portal-api.insight.gov.in/ais/general/general-info/user", body );

                if ( response == null )
                    throw new Exception( "Kindly check if AIS portal is working..." );

                // The elements array is turned into text with its brackets stripped, so an empty
                // array "[]" becomes an empty string before the check below; a missing data or
                // elements key throws instead.
                string elemVal = JObject.Parse(response.BodyStr)["data"]["elements"].ToString().Replace("[", "").Replace("]", "");

                if (elemVal.IsNull())
                {
                    throw new Exception("Your data is not available !!!");
                }
                List<StringBuilder> fileBuilders = new List<StringBuilder>();

                http.AddQuickHeader( "Authorization", accessTkn );
                

                // This call asks for the TIS of finYr with the PDF download type; the reply is
                // JSON whose data.jsonData holds the report.
                body = @"{""financialYear"":""" + finYr + @""",""pan"":""" + pan + @""",""downloadType"":""PDF"",""platform"":""web"",""loggedInPan"":""" + pan +
                       @"""}";

                response = http.PostJson( "https://portal-api.insight.gov.in/ais/data/download/tis", body );

                if ( response == null || response.BodyStr.IsNull())
                    throw new Exception("NULL response at step1");

                var str = "jsonData";
                var str1 = "]}},\"date";

                // The body is cut at the "jsonData" marker and at the "]}},\"date" marker, giving
                // three parts; both markers must be present or index 1 or 2 fails, and the middle
                // part is the report JSON that gets repaired.
                string[] mid = response.BodyStr.Split(  new []{ str, str1} , StringSplitOptions.None );
                // The replacements remove one level of array nesting so the cells fit
                // List<List<string>>. Example: columnData":[[["a","b"]]] becomes
                // columnData":[["a","b"]]] after the columnData rule, then columnData":[["a","b"]]
                // after the "\"]]]" rule.
                mid[ 1 ] = mid[ 1 ].Replace( ",[[", ",[" ).Replace( "]],", "]," ).Replace( "columnData\":[[[", "columnData\":[[" )
                                   .Replace( "\"]]]", "\"]]" );
                // The markers removed by Split are put back around the repaired middle so the body
                // parses as JSON again; only data.jsonData is kept and deserialized into
                // TisPdfData.
                body = mid[ 0 ] + str + mid[ 1 ] + str1 + mid[ 2 ];
                string mid1 = JObject.Parse( body )[ "data" ][ "jsonData" ].ToString( );

                TisPdfData rj = JsonConvert.DeserializeObject<TisPdfData>( mid1 );

                // Only the first section of partB is used; if it is missing or has no elements,
                // the user is told no data was found and the process exits.
                if ( rj != null && rj.partB != null && rj.partB.sections != null && rj.partB.sections.Count > 0
                     && rj.partB.sections[ 0 ].elements != null && rj.partB.sections[ 0 ].elements.Count > 0 )
                {
                    List<TisPdfDataPartBSectionElement> tisspData = rj.partB.sections[ 0 ].elements;

                    StringBuilder csvDataSb = new StringBuilder( );


                    // The summary is the element whose title matches exactly; only the first match
                    // is taken, and it is read from l3, while the other elements are read from l2.
                    TisPdfDataPartBSectionElement tisspData1 = tisspData.FirstOrDefault( c => c.title == "Taxpayer Information Summary (TIS)");
                    if ( tisspData1 != null )
                    {

                        // Commas are removed from every label and cell because values are joined
                        // with plain commas and never quoted; a cell "1,20,000" is written as
                        // 120000.
                        for ( int i = 0; i < tisspData1.l3.columnLabel.Count; i++ )
                        {
                            tisspData1.l3.columnLabel[ i ] = tisspData1.l3.columnLabel[ i ].Replace( ",", "" );
                        }
                        
                       csvDataSb.AppendLine( string.Join( ",", tisspData1.l3.columnLabel.ToArray( ) ) );

                        
                        List<List<string>> rows1 = tisspData1.l3.columnData;
                        for ( int i = 0; i < rows1.Count; i++ )
                        {
                            for ( int j = 0; j < tisspData1.l3.columnData[i].Count; j++ )
                            {
                                tisspData1.l3.columnData[ i ][ j ] = tisspData1.l3.columnData[ i ][ j ].Replace( ",", "" );
                            }
                            csvDataSb.AppendLine( string.Join( ",", tisspData1.l3.columnData[ i ].ToArray( ) ) );
                        }

                        // Removing the summary element keeps it out of the detail rows written
                        // below.
                        tisspData.Remove( tisspData1 );
                    }


                    // This file is written even when no summary element matched, and then it is
                    // empty. Existing output files are deleted and replaced, never appended to.
                    var outputDataPath = outputFolder + @"\" + pan + "_tisSummary_pdf.csv";

                    if ( File.Exists( outputDataPath ) )
                        File.Delete( outputDataPath );

                    File.WriteAllText( outputDataPath, csvDataSb.ToString( ) );


                    csvDataSb = new StringBuilder( );

                    // The detail header comes from the first remaining element's l2 labels, so all
                    // detail elements are taken to share that column layout; if the summary was
                    // the only element, index 0 throws and the outer catch reports it.
                    for ( int i = 0; i < tisspData[ 0 ].l2.columnLabel.Count; i++ )
                    {
                        tisspData[ 0 ].l2.columnLabel[ i ] = tisspData[0].l2.columnLabel[i].Replace(",", "");
                    }

                    csvDataSb.AppendLine( string.Join( ",", tisspData[ 0 ].l2.columnLabel.ToArray( ) ) );


                    // Each element adds all of its l2 rows in order, after its cells are stripped
                    // of commas in place.
                    for ( int i = 0; i < tisspData.Count; i++ )
                    {
                        TisPdfDataPartBSectionElement tspp = tisspData[i];

                        List<List<string>> rows = tspp.l2.columnData;
                        for ( int j = 0; j < rows.Count; j++ )
                        {
                            List<string> inrows = rows[ j ];
                            for ( int k = 0; k < inrows.Count; k++ )
                            {
                                inrows[ k ] = inrows[ k ].Replace( ",", "" );
                            }
                        }
                        for ( int j = 0; j < rows.Count; j++ )
                        {
                            List<string> row = rows[j];
                            csvDataSb.AppendLine( string.Join( ",", row.ToArray( ) ) );
                        }
                    }

                    outputDataPath = outputFolder + @"\" + pan + "_tisDetails_pdf.csv";

                    if ( File.Exists( outputDataPath ) )
                        File.Delete( outputDataPath );

                    File.WriteAllText( outputDataPath, csvDataSb.ToString( ) );
                }
                else
                {
                    TimerStop( );
                    
                    MessageBox.Show("No Data Found!!!" + Environment.NewLine + _timeTakenMsg);
                    Environment.Exit(0);
                }

                TimerStop();
                MessageBox.Show("Data downloaded!!!" + Environment.NewLine + _timeTakenMsg);
                Environment.Exit( 0 );
            }
            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message );
                Environment.Exit( 0 );
            }
        }


        /// <summary>
        /// Logs in to the deduction portal in a browser, submits a Form26As request for assessment
        /// year yr in Text view, and writes the extracted request number to filePath. It ends the
        /// process; a wait that passes 10 seconds throws a timeout out of this method uncaught.
        /// </summary>
        public void RequestForm26As( AutomationHelpers.Browser browser,string userName, string pwd, string pan, string yr, string filePath )
        {

            Init( browser, "", false );
            InitStatusWindow();

            SetStatus( "Loading Login Page..."  );
            Goto( "https://www.tdscpc.gov.in/app/login.xhtml" );

            SetStatus( "Entering Login Details..." );
            // The "tpao" element is clicked before the fields are filled, with a 500 ms pause
            // before typing.
            ClickById( "tpao" );

            Thread.Sleep( 500 );
            TypeById( "userId", userName );
            TypeById( "psw", pwd);
            TypeById( "tanpan", pan );

            SetStatus( "Getting Additional Info..." );

            string file = filePath;

            // The output file is deleted up front, so if the request fails later no old request
            // number is left at filePath.
            if ( File.Exists( file ) ) File.Delete( file );

            Thread.Sleep( 2000 );

            SetStatus( "Enter Captcha..." );
           
            // The captcha image goes to FrmGetCaptcha for the user to read and type; an empty or
            // null answer shuts the browser down and exits.
            var img = AutomationHelpers.GetCaptchaById("captchaImg");

            var frm = new FrmGetCaptcha( img, false );

            frm.ShowDialog( );

            string captchaValue = frm.Captcha;

            
            if ( string.IsNullOrEmpty( captchaValue ) )
            {
                AutomationHelpers.ExitPhanthom( );
                Environment.Exit( 0 );
            }

            TypeById( "captcha", captchaValue );

            // The page zoom is set back to 100% through JavaScript before the login click.
            string zoomCmd = "document.body.style.zoom = '100%';";
            var prg1 = (IJavaScriptExecutor)AutomationHelpers._browser;

            prg1.ExecuteScript( zoomCmd );
            Thread.Sleep( 2000 );

            SetStatus( "Authenticating User..." );
         
            ClickById("clickLogin");

            var wait = new WebDriverWait( AutomationHelpers._browser, TimeSpan.FromSeconds( 10 ) );
            // Login is confirmed by polling for a "Logout" link at a fixed menu position;
            // exceptions inside the delegate are swallowed so polling continues until the 10 s
            // limit, after which WebDriverWait throws.
            wait.Until( delegate( IWebDriver d )
                        {


                            try
                            {
                                return ReadByXpath( "//*[@id='top_left']/li[11]/a" ).Trim() == "Logout";
                            }
                            catch ( Exception )
                            {

                            }
                            return false;
                        } );

            SetStatus( "Loading Form26AS Page..." );

            Goto( "https://www.tdscpc.gov.in/app/tap/view26AS.xhtml" );

            // The same wait object polls for the assessment-year drop-down after navigation.
            wait.Until( delegate( IWebDriver d )                {                    try
                                                           {                        return AutomationHelpers._browser.FindElementById(                                   "AssessmentYearDropDown" ) != null;                    }
                                                           catch ( Exception )                    {                    }                    return false;                } );

            SetStatus( "Loading Form26AS Page...Selecting FY" );

            // yr is passed straight to the assessment-year drop-down.
            AutomationHelpers.DropDownById( "AssessmentYearDropDown", yr );

            SetStatus( "Loading Form26AS Page...Selecting Type" );

            AutomationHelpers.DropDownById( "viewType", "Text" );

            SetStatus( "Loading Form26AS Page...Submitting Req" );
            ClickById( "btnSubmit" );

            SetStatus( "Form26AS Page...Req Submitted" );


            // A "Proceed" button is clicked only if one is on the page.
            var btnLst = AutomationHelpers._browser.FindElementsByTagName( "button" ).Where( c => c.Text.Trim( ).Equals( "Proceed") ).ToList( );

            if ( btnLst.Count > 0 )
                btnLst[ 0 ].Click( );
            

            // The dialog element ui-id-4 is awaited because its text carries the request number.
            wait.Until( delegate( IWebDriver d )
                        {


                            try
                            {
                                return AutomationHelpers._browser.FindElementById("ui-id-4") != null;
                            }
                            catch ( Exception )
                            {

                            }
                            return false;
                        } );

            SetStatus( "Form26AS Page...Fetching Req Info" );

            // The dialog text is shown to the user, then GetStringBetween is given the markers
            // "Request Number is " and "."; its result is all that goes into the file.
            string msgResp = ReadById("ui-id-4");

            MessageBox.Show(msgResp);

            string refr = GetStringBetween(msgResp, "Request Number is ", ".");

            File.WriteAllText(file, refr);


            // The closing "Ok" button is pressed only if found.
            btnLst = AutomationHelpers._browser.FindElementsByTagName("button").Where(c => c.Text.Trim().Equals("Ok")).ToList();

            if (btnLst.Count > 0)
                btnLst[0].Click();


            SetStatus( "Exiting Browser..." );
            AutomationHelpers.ExitBrowser();
            Environment.Exit( 0 );

        }


        /// <summary>
        /// Logs in the same way as RequestForm26As, then looks up reqId on the download page and
        /// downloads the file to filePath only when its status reads "Available"; any other status
        /// is shown with its remark. It ends the process in both cases.
        /// </summary>
        public void DownloadForm26AsRequest( AutomationHelpers.Browser browser, string userName, string pwd, string pan, string reqId, string filePath)
        {
            Init( browser, "", false );
            InitStatusWindow();
            SetStatus( "Loading Login Page..." );
            Goto( "https://www.tdscpc.gov.in/app/login.xhtml" );

            SetStatus( "Entering Login Details..." );
            ClickById( "tpao" );

            Thread.Sleep( 500 );
            TypeById( "userId", userName );
            TypeById( "psw", pwd );
            TypeById( "tanpan", pan );

            SetStatus( "Getting Additional Info..." );

            Thread.Sleep( 2000 );

            SetStatus( "Enter Captcha..." );
            var img = AutomationHelpers.GetCaptchaById("captchaImg");

            var frm = new FrmGetCaptcha( img, false );

            frm.ShowDialog( );

            string captchaValue = frm.Captcha;

           
            if ( string.IsNullOrEmpty( captchaValue ) )
            {
                AutomationHelpers.ExitPhanthom( );
                Environment.Exit( 0 );
            }

            TypeById( "captcha", captchaValue );

            string zoomCmd = "document.body.style.zoom = '100%';";
            var prg1 = (IJavaScriptExecutor)AutomationHelpers._browser;

            prg1.ExecuteScript( zoomCmd );
            Thread.Sleep( 2000 );
            SetStatus( "Authenticating User..." );
           
            ClickById("clickLogin");

            var wait = new WebDriverWait( AutomationHelpers._browser, TimeSpan.FromSeconds( 10 ) );
            wait.Until( delegate( IWebDriver d )
                        {


                            try
                            {
                                return ReadByXpath( "//*[@id='top_left']/li[11]/a" ).Trim() == "Logout";
                            }
                            catch ( Exception )
                            {

                            }
                            return false;
                        } );

            string reqNo = reqId;

            SetStatus( "Checking File Status..." );
            // CheckFileStatus returns "status,remark"; splitting on the comma puts the status at
            // [0] and the remark at [1], and an empty remark is shown as the word Null. Example:
            // "Available," gives status Available and remark Null.
            string retResult = CheckFileStatus( reqNo );

            string fileStatus = retResult.Split(',')[0];
            string fileRemarkStatus = retResult.Split(',')[1].Trim() != "" ? retResult.Split(',')[1].Trim() : "Null";

            // Only the exact text "Available" starts the download.
            if (fileStatus.Split(',')[0]=="Available")
            {
                SetStatus( "Downloading File..." );
                DownloadF26AsZipFile( reqNo, filePath);
            }
            else
            {
                MessageBox.Show("File Status is " + fileStatus + ",Remark is " + fileRemarkStatus);
            }
            SetStatus( "Exiting Browser..." );

            AutomationHelpers.ExitBrowser();

            Environment.Exit( 0 );


        }

        /// <summary>
        /// Asks the download servlet for the file link of reqNo under the browser's session, then
        /// downloads it with Chilkat to filePath. Returns true on success, false after repeated
        /// download failures or any exception, whose message is shown.
        /// </summary>
        public bool DownloadF26AsZipFile(string reqNo, string filePath)
        {
            // trialCount counts failed downloads: failures seen with trialCount 0 to 4 retry, and
            // the sixth failure, seen with 5, gives up, so there are at most six attempts.
            int trialCount = 0;
            try
            {
                while ( true )
                {
                    // The browser's own user agent is sent with the browser's cookies so the
                    // servlet request matches the browser session.
                    string UA =
                        (string)
                        ( (IJavaScriptExecutor)AutomationHelpers._browser ).ExecuteScript( "return navigator.userAgent;" );

                    string directory = System.IO.Path.GetDirectoryName( filePath );

                    if ( !Directory.Exists( directory ) )
                    {
                        Directory.CreateDirectory( directory );
                    }



                    // A new Chilkat Http object is created and unlocked on every attempt; an
                    // unlock failure only shows the error text and the attempt carries on.
                    Chilkat.Http http = new Chilkat.Http();
                    bool success;

                    success = http.UnlockComponent( "YOUR_CHILKAT_UNLOCK_CODE" );
                    if ( success != true )
                    {
                        MessageBox.Show( http.LastErrorText );
                    }

                    // These ServicePointManager settings are process-wide and force TLS 1.2 for
                    // the HttpWebRequest below.
                    ServicePointManager.Expect100Continue = true;
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    ServicePointManager.DefaultConnectionLimit = 9999;

                    var req = (HttpWebRequest)WebRequest.Create("https://www.tdscpc.gov.in/app/srv/DownloadServlet");

                    req.Method = "POST";
                    req.Host = "www.tdscpc.gov.in";
                    req.Accept = "*/*";
                    req.Headers.Add( "Origin", "https://www.tdscpc.gov.in" );
                    req.UserAgent = UA;

                    req.Headers.Add( "X-Requested-With", "XMLHttpRequest" );
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Referer = "https://www.tdscpc.gov.in/app/ded/filedownload.xhtml";

                    req.Headers[ HttpRequestHeader.AcceptEncoding ] = "gzip, deflate, br";
                    req.Headers[ HttpRequestHeader.AcceptLanguage ] = "en-US,en;q=0.9";
                    // The Cookie header is built from the Selenium browser's cookies by
                    // CookieString.
                    req.Headers[ HttpRequestHeader.Cookie] = CookieString( AutomationHelpers._browser );
                    
                    StreamWriter sw = new StreamWriter(req.GetRequestStream());

                    // The body is a single form field, reqNo, written unencoded.
                    sw.Write("reqNo=" + reqNo);
                    sw.Close();

                    string resp;
                    using ( var webResp = (HttpWebResponse)req.GetResponse() )
                        resp = StreamToString(webResp.GetResponseStream());
                    string[] split = resp.Replace("[{", "").Replace("}]", "").Replace("\"", "").Split(':');
                    string dwnlString = split[1] + @":" + split[2];

                    SetStatus( "Downloading File. . ." );

                    // On failure the browser is sent back to the download page through
                    // CheckFileStatus before the next attempt; if that lookup cannot find the row
                    // it throws, and the method returns false.
                    if ( http.Download( dwnlString, filePath ) != true )
                    {

                        if (trialCount >= 5)
                        {
                            // After the last failure the redirect flag, the final redirect URL and
                            // Chilkat's error text are shown in three message boxes.
                            MessageBox.Show( http.WasRedirected.ToString() );
                            MessageBox.Show( http.FinalRedirectUrl );
                            MessageBox.Show( http.LastErrorText );
                            return false;
                        }
                        else
                        {
                            SetStatus("error in downloading file, trying again . . .");
                            CheckFileStatus(reqNo);
                            trialCount++;
                            continue;
                        }
                    }
        

                    return true;
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message );
                return false;
            }
        }
        /// <summary>
        /// Reads the whole stream as text, with StreamReader's default encoding detection.
        /// </summary>
        static string StreamToString(Stream stream)
        {
            StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
        /// <summary>
        /// Looks up reqNo on the taxpayer download page in the browser and returns the seventh and
        /// eighth cells of the row with id 1, joined by a comma; the browser stays on that page.
        /// Any failure to find those cells becomes the exception "Not able to find reference no.".
        /// </summary>
        internal string CheckFileStatus(string reqNo)
        {

            AutomationHelpers._browser.Navigate().GoToUrl("https://www.tdscpc.gov.in/app/tap/tpfiledwnld.xhtml");

            TypeById("reqNo", reqNo);
            ClickById("getListByReqId");

            // wait for req to complete
            Thread.Sleep(3000);  // wait 3000 ms

            try
            {
                string st = AutomationHelpers._browser.FindElement(By.XPath("//*[@id='1']/td[7]")).Text + "," + AutomationHelpers._browser.FindElement(By.XPath("//*[@id='1']/td[8]")).Text;
                return st;
            }
            catch { throw new Exception("Not able to find reference no."); }
        }
    }
}
