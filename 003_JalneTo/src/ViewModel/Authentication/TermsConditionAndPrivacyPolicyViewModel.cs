/*
 * Builds the HTML for a legal-text page and hands it to a Xamarin.Forms web view as an
 * HtmlWebViewSource, choosing between the terms of use and the privacy policy by the page title.
 * The constructor stores the title before it calls GetHTMLSource, because that method reads the
 * stored field, not a parameter, to decide which builder runs. Each builder concatenates string
 * literals into one document. The terms builders end with a Replace pass that turns spaced tags
 * such as "< td >" into "<td>", while the privacy builder returns its string exactly as
 * concatenated. Title, PageSource and IsBusy are written through the base class's SetValue, and
 * OnNavigated clears the busy flag.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalneTo.ViewModel.Authentication
{
    /// <summary>
    /// View model for a page that shows one legal document. The markup comes from literals inside
    /// this class, and the document is chosen once, at construction.
    /// </summary>
    public class TermsConditionAndPrivacyPolicyViewModel : BaseViewModel
    {

        /// <summary>
        /// Navigation object passed to the constructor and stored as given, with no null check.
        /// </summary>
        private INavigation _navigation;
        /// <summary>
        /// Backing field for Title, and also the document selector, because GetHTMLSource compares
        /// it with the terms title resource. The Title setter only passes this field to SetValue,
        /// so assigning a new title after construction changes Title but does not rebuild
        /// PageSource.
        /// </summary>
        private string _title;
        /// <summary>
        /// Backing field for IsBusy. It starts false, so the busy state is off until
        /// ShowAPIIndicator sets it.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Backing field for PageSource. The constructor writes it directly, so that first value
        /// does not go through SetValue.
        /// </summary>
        private HtmlWebViewSource _pageSource;

        /// <summary>
        /// Takes everything the page needs in one call. The title must be stored before
        /// GetHTMLSource runs, because that method chooses the document by reading the field. For
        /// example, passing the terms title resource as pageTitle produces the terms HTML, and
        /// passing any other string produces the privacy policy.
        /// </summary>
        public TermsConditionAndPrivacyPolicyViewModel(INavigation navigation,string pageTitle, string pageURL, string html)
        {
            _navigation = navigation;
            // Must come before the next assignment. With the two lines swapped, GetHTMLSource
            // would compare a null title, take the privacy branch and show the privacy policy on
            // the terms page.
            _title = pageTitle;
            // The whole document is built here, once, and kept in the field. Later reads of
            // PageSource return this same instance until something assigns the property.
            _pageSource = GetHTMLSource(pageURL, html);
        }

        /// <summary>
        /// Creates a fresh HtmlWebViewSource and sets only its Html property, leaving its other
        /// properties at their defaults. The choice rests on the stored title alone. The builders
        /// take no arguments, so every call that takes the same branch yields the same literal
        /// text.
        /// </summary>
        HtmlWebViewSource GetHTMLSource(string pageURL, string html)
        {
            // A new instance per call, so each view model holds its own source object rather than
            // one shared between pages.
            HtmlWebViewSource htmlSource = new HtmlWebViewSource();

            // String equality in C# is ordinal and case-sensitive, so the title must match the
            // resource text exactly. A title that differs only in letter case, or by a trailing
            // space, falls through to the privacy branch. A null title also compares unequal and
            // goes the same way.
            if (_title == Resources.Strings.TermsAndConditionsPageTitle)
            {
                if (html != null && html.Length > 0)
                {
                   htmlSource.Html = GetTermsAndConditions();
                }
                else
                   htmlSource.Html = GetTermsAndConditions();
            }
            else
            {
                // Reached for every title that is not exactly the terms resource string, which
                // makes the privacy policy the default document.
                htmlSource.Html = GetPrivacyPolicyHTML();
            }
            // The constructor stores this in _pageSource. Only the Html string is set, so the web
            // view renders that string and loads no address.
            return htmlSource;
        }

        /// <summary>
        /// Returns the privacy policy as one HTML string built by repeated concatenation. Unlike
        /// the terms builders, it runs no Replace pass afterwards, so every tag appended here
        /// reaches the web view exactly as typed. The layout is an empty header, then a content
        /// area holding a heading, an intro paragraph and a numbered list of sections, then a
        /// footer and two script tags.
        /// </summary>
        string GetPrivacyPolicyHTML()
        {
            // The root element carries a class and an empty lang attribute. The body follows
            // directly with no head element, and HTML parsers create one implicitly in that case.
            string HTMLString = "<html class=\"no-js\" lang=\"\">";

            // The body id "privacy" lets styling tell this page apart from the terms pages, whose
            // body id is "terms". The div that follows is hidden with display:none, so the empty
            // iframe inside it takes up no space on screen.
            HTMLString += "  <body id=\"privacy\"><div id=\"lightningjs-usabilla_live\" style=\"display: none;\"><div><iframe frameborder=\"0\" id=\"lightningjs-frame-usabilla_live\"></iframe></div></div>";
            // Header block of nested containers and a nav element with no text or links inside, so
            // nothing readable appears above the policy heading.
            HTMLString += "    <div class=\"container\" id=\"header\">";
            HTMLString += "      <div class=\"main - nav\">";
            HTMLString += "        <nav class=\"navbar navbar-default\">";
            HTMLString += "          <div class=\"container - fluid\">";
            HTMLString += "            <div class=\"header - container\">";
            HTMLString += "            </div>";
            HTMLString += "          </div>";
            HTMLString += "       </nav>";
            HTMLString += "      </div>";
            HTMLString += "    </ div>";
            // Three wrappers open here and stay open for the whole policy. The three closing div
            // strings after the effective-date line close them, innermost first.
            HTMLString += "    <div class=\"primary\">";
            HTMLString += "      <div class=\"container\">";
            HTMLString += "        <div class=\"content\">";
            // The breaks before and after the heading add vertical space. No stylesheet or style
            // element appears in this string to set margins.
            HTMLString += "          <br/><h2>Contoso Remit Privacy Policy</h2><br/>";
            // The intro text sits directly in the content div, not in a paragraph element, so it
            // flows as plain inline text until the next break. The curly quotes and apostrophes
            // are literal characters in the C# string. Html is a .NET string property, so they
            // need no HTML entities.
            HTMLString += "          Contoso Holdings, Inc., dba Contoso Remit (referred to herein as the “Company,” “we,” “us” or like terms) has created this privacy statement (“Privacy Policy”) in order to demonstrate our firm commitment to privacy. The following discloses our policies for information gathering and dissemination practices for our current and future online and mobile websites, platforms, services, applications, and networks owned or operated by the Company, including without limitation, www.contoso-remit.example and/or other sites or applications through which the Company currently or in the future provides services and/or technology (the “Site” or “Sites”). The information we collect is received by both the Company and the owner of the website through which you may have requested the Company’s services (the “Client”). You should contact the Client to determine the privacy policy, if any, that applies to the Client’s collection and use of such information. In no event, shall the Company be liable for the Client’s use or disclosure of such information.";
            // Two breaks end the intro and leave one blank line before the list. The parser treats
            // "<br>" and "<br/>" the same.
            HTMLString += "          <br><br/>";
            // An ordered list, so the web view numbers the sections itself: the nine list items
            // below display as 1 through 9. Adding or removing an item renumbers every later
            // section, and there are no numbers in the text to edit.
            HTMLString += "          <ol>";
            // Each list item has the same shape: a bold heading followed by the section text,
            // paired breaks between and after paragraphs, and the closing tag on its own string.
            HTMLString += "            <li>";
            // The two spaces after the bold heading show as one on screen, because ordinary
            // whitespace in HTML text collapses.
            HTMLString += "              <strong>Collection and Use of Information.</strong>  We may collect or obtain certain information through the Sites.  For End-Users, this information may include your name and contact information, gender, birth date, occupation and industry, shipping and billing information, credit card numbers and other payment information, behavior patterns, purchase history, and other information. For Clients, this information may include the Client’s name and contact information, the Client’s Web site information (name, URL, visitors per day, page views per month, description, categorization), payment information (check payee, SSN/Tax ID, bank information), and user comments. We will use contact information for business purposes only, such as to evaluate you and/or your company as a potential customer, and will store it on a secure network. We may use contact information to communicate with you and/or your company regarding products and services we believe may be of interest, whether offered by us or by our business partners.";
            // A pair of breaks inside one list item separates paragraphs of the same section
            // without starting a new number.
            HTMLString += "              <br><br>";
            // No break follows this sentence, so the next string continues the same paragraph. Its
            // leading spaces collapse to the single space between the two sentences.
            HTMLString += "              Aggregate Information—We collect non-identifying and aggregate information to better design our website and services, and share the aggregate data with advertisers and other third parties.";
            HTMLString += "              Each of the Clients has access to information specific only to that Client’s customers. Each Client will determine what it will do with the collected information; however, each Client has individually agreed to abide by this Privacy Policy and the Company’s Terms of Use.";
            // Separates paragraphs within the first section. The notice that follows still belongs
            // to list item 1.
            HTMLString += "              <br><br>";
            // &nbsp; entities are non-breaking spaces that HTML does not collapse. They keep the
            // sentence gaps in this paragraph exactly as typed.
            HTMLString += "              Notice is hereby given that a Client such as a city may ask you to provide information that could be classified as a private or controlled record.&nbsp; The city is requesting this information in order to assist in processing your payment. &nbsp;Failure or refusal to provide this information may result in the city’s inability to process your payment. The city may share the information provided by you with other governmental entities.&nbsp; If you have any concerns about disclosing any information to the city, please discuss your concerns with a city official prior to disclosing such information.";
            // Same paragraph separator. Every paragraph in this section is followed by a break
            // pair, so spacing stays even when a paragraph is added or removed.
            HTMLString += "              <br><br>";
            // Numbered clauses such as "1)" here are plain text, not list items, so they do not
            // affect the ordered list's numbering.
            HTMLString += "              The Company will only send information about you to other companies when: 1) we have your consent to share the information, and/or 2) we need to share your information to provide the product or service you have requested. We may also release personally identifiable information when we believe release is appropriate to: 1) comply with the law, and/or 2) protect the rights, property or safety of the Company, our users, or others. This includes exchanging information with other companies and organizations for fraud protection and risk reduction.";
            HTMLString += "              <br><br>";
            HTMLString += "              When you visit the Site or send emails to us, you consent to receive communications from us electronically. We will communicate with you by email or by posting notices on the Site. We may provide aggregate statistics about customers, sales, traffic patterns, and related site information to others, but these statistics will include no personally identifying information.";
            HTMLString += "              <br><br>";
            HTMLString += "              Except as described in this “Collection and Use of Information” section, we do not share contact information with anyone.";
            HTMLString += "              <br><br>";
            // Ends the first item. The next opening list item becomes section 2 in the rendered
            // numbering.
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 2. The double spaces after some sentences are ordinary spaces and collapse
            // on screen, unlike the &nbsp; entities used in section 1.
            HTMLString += "              <strong>Cookies.</strong>  When you visit the Site, we send one or more cookies.  A cookie is a small file containing information that uniquely identifies your browser. We use cookies to improve the quality of our service and your experience on the Site by storing your preferences and tracking user trends. Most browsers are initially set up to accept cookies, but you can reset your browser to refuse all cookies or to indicate when a cookie is being sent if you wish. Some Site features and services will not function properly if your cookies are disabled. We may also retain your IP address in order to administer the Site and to identify you in case of unauthorized uses or otherwise to protect our Sites, customers, and others.  We also use such detail to gather anonymous demographic information.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 3 holds two paragraphs, split by the break pair that follows this string.
            HTMLString += "              <strong>Protection of Information.</strong>  To prevent unauthorized access, maintain data accuracy, and ensure the appropriate use of information, we have put in place appropriate physical, electronic, and managerial procedures reasonably designed to safeguard and secure the information we collect online. We use TLS (Transport Layer Security) encryption to secure personal identification. However, no method of transmission over the Internet or method of electronic storage is 100% secure. Therefore, while we strive to use commercially reasonable means to protect your personal information, we cannot guarantee its absolute security. In addition, personnel who have access to our database are trained to maintain and secure all information. If you create an account on our Site, you must maintain the confidentiality of your account and password and restrict access to your computer.  You agree to be responsible for all activities that occur under your account or password and agree to be responsible for all charges. We have the right to refuse service, terminate your account, or take other actions in our discretion. You agree to inform us of any unauthorized use and to take steps to prevent its further unauthorized use.";
            HTMLString += "              <br><br>";
            HTMLString += "              In the event that your sensitive personal information is accessed by an unauthorized individual and the misuse of your information is reasonably possible, we will notify you of the unauthorized access unless a law enforcement agency believes that such notification may interfere with a criminal investigation. Notification of such an event may be given to you by e-mail, writing, or phone at our sole discretion.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 4 is a single paragraph, so the item is just the heading, the text and the
            // trailing breaks.
            HTMLString += "              <strong>Third Party Links.</strong>  Our Site may provide links to third-party sites that are not operated by the Company.  We are not responsible for the privacy policies or content of those sites and recommend that you check the relevant privacy policies of those sites to determine how your personal information will be used.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 5. The site name inside the text is plain text, not an anchor element, so
            // the web view does not make it tappable.
            HTMLString += "              <strong>Children’s Online Privacy Protection.</strong>  Our Site is not specifically directed toward children, and we do not knowingly collect personal information from persons under the age of 13 on our Sites without parental consent.  The Company does not allow children known to be under the age of thirteen (13) to register for our services. We may momentarily capture personally identifiable information for purposes of determining whether a user is over the age of thirteen (13) and thus qualifies to use our services. Where the user is under the age of thirteen (13), such information is automatically deleted. We are committed to protecting the privacy of children and abide by the Federal Trade Commission’s Children’s Online Privacy Protection Rule. Please visit www.ftc.gov/kidsprivacy for information from the Federal Trade Commission about protecting children’s privacy online.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 6. As in section 5, the address in the text has no anchor element, so the
            // web view shows it but does not navigate when it is tapped.
            HTMLString += "              <strong>Maintenance of Account Information/Opt-Out.</strong>  You may opt-out of receiving communications from us at any time by logging into your account and updating the desired information or by contacting us using the contact information provided below. Clients can access their personally identifiable information that the company collects online and maintains by logging in to their password-protected (SSL encrypted) account at https://www.contoso-remit.example and selecting “Organization Config” End-Users can access their information by logging in to their password-protected End-User account and selecting to update their “Account Settings” End-Users and Clients can also correct factual errors in their personally identifiable information by sending us a written request that credibly documents and explains the error. If you have submitted information on our site but do not currently have an account with us, you can access and correct the information that we collect and maintain by contacting us and requesting such information or correction.";
            HTMLString += "              <br><br>";
            HTMLString += "              To protect your privacy and security, we will take reasonable steps to verify your identity before granting access or making corrections to your information.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 7 has a single paragraph and the usual trailing break pair.
            HTMLString += "              <strong>Do Not Track Requests.</strong>  When this Site receives Do Not Track signals and other similar mechanisms that provide consumers the ability to exercise choice regarding the collection of personal identifiable information, we honor those requests.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 8. The colon leads into a contact block built from separate strings, each
            // ending in "<br>", so the lines stack without list or table markup.
            HTMLString += "              <strong>Contact Information.</strong>  If you have any questions regarding this Privacy Policy, the privacy practices of the Site or your dealings with the Site, please contact:";
            HTMLString += "              <br><br>";
            HTMLString += "              Contoso Remit<br>";
            HTMLString += "              100 Example Street, Ste 100<br>";
            HTMLString += "              Anytown, ST 00000<br>";
            // The last contact line has no break of its own. The break pair on the next string
            // ends the block.
            HTMLString += "              security@contoso-remit.example";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            HTMLString += "            <li>";
            // Section 9, the last list item, so the counter stops at 9 here.
            HTMLString += "              <strong>Changes to Privacy Policy.</strong>  We reserve the right, at our discretion, to change, modify, add, and/or remove portions of the Privacy Policy at any time.  When we make changes to the Privacy Policy, we will post the changes on the Site and update the revision date at the bottom of the Privacy Policy.  By continuing to access the Site after we have changed the Privacy Policy, you signify your acceptance of the changes.  Accordingly, we encourage you to check the Privacy Policy to remain informed of any changes.";
            HTMLString += "              <br><br>";
            HTMLString += "            </li>";
            // Closes the list. Text after this point carries no section number.
            HTMLString += "          </ol>";
            // Placed between the list and the closing wrappers, so it renders as plain text at the
            // bottom of the content area.
            HTMLString += "          Effective Date:  January 25, 2016.";
            HTMLString += "          <br>";
            // These three strings close the content, container and primary wrappers opened before
            // the heading, innermost first.
            HTMLString += "        </div>";
            HTMLString += "      </div>";
            HTMLString += "    </div>";
            // The footer is a sibling of the primary block, not inside it, so it renders after the
            // whole policy. The trailing spaces inside the string collapse and have no effect.
            HTMLString += "    <div class=\"container\" id=\"footer\">      ";
            // An empty div that shows only if a stylesheet gives it a size or a border. None is
            // defined in this string.
            HTMLString += "      <div class=\"line\"></div>";
            HTMLString += "      <div class=\"sub-footer\">";
            HTMLString += "        <div class=\"copyright\">© 2003 - 2021 Contoso Remit</div>";
            HTMLString += "        <div class=\"certified text-right\">";
            HTMLString += "        </div>";
            HTMLString += "      </div>";
            HTMLString += "    </div>";
            // The scripts come at the end of the body, after all content, so the policy text is
            // already parsed when the parser reaches them.
            HTMLString += "        <script src=\"../scripts/vendor.js\"></script>";
            HTMLString += "      <script src=\"../scripts/plugins.js\"></script>";
            // Closes body and html in a single string. Nothing is appended after it.
            HTMLString += "   </body></html>";

            // Returned unchanged. GetHTMLSource assigns it to the source's Html property.
            return HTMLString;
        }


        /// <summary>
        /// Builds the terms of use as a two-column table. A narrow first cell carries the section
        /// number, and a second cell carries the heading and the text. The method ends with a
        /// Replace pass, so spaced tags written in the literals, such as "&lt;/ div&gt;" or "&lt;/
        /// td&gt;", become valid markup before the string is returned.
        /// </summary>
        string GetTermsAndConditionHTML()
        {
            string html = "<![CDATA[";
            html = "<html class=\"no - js\" lang=\"\">";
            // HTML allows spaces around "=" in attributes, so id = "terms" parses the same as
            // id="terms". The spaced closing tags at the end of this string are repaired by the
            // Replace pass at the bottom of the method.
            html += "<body id = \"terms\"><div id = \"lightningjs-usabilla_live\" style = \"display: none;\"><div><iframe frameborder = \"0\" id = \"lightningjs-frame-usabilla_live\"></ iframe></ div></ div>";
            // The same empty header as the privacy page, so both documents share their outer
            // layout.
            html += "    <div class=\"container\" id=\"header\">";
            html += "      <div class=\"main - nav\">";
            html += "        <nav class=\"navbar navbar-default\">";
            html += "          <div class=\"container - fluid\">";
            html += "            <div class=\"header - container\">";
            html += "            </div>";
            html += "          </div>";
            html += "       </nav>";
            html += "      </div>";
            // The space after "</" is removed by the Replace pass before the string is returned.
            html += "    </ div>";
            // Opens the primary, container and content wrappers. The three closing div strings
            // after the last-updated line close them.
            html += "                <div class=\"primary\">";
            html += "      <div class=\"container\">";
            html += "        <div class=\"content\">";
            // Two breaks after the heading leave one blank line before the intro, because no
            // stylesheet in this string sets heading margins.
            html += "          <h2>CONTOSO REMIT TERMS OF USE</h2><br/><br/>";
            // The intro text goes straight into the content div, outside the table, so it spans
            // the full width above both columns.
            html += "          At Contoso Holdings, Inc., DBA Contoso Remit (“Contoso Remit”), we have revised the Terms of Use for our current and future online and mobile websites, platforms, services, applications, and networks owned or operated by Contoso Remit, including without limitation, contoso-remit.example and/or for which Contoso Remit currently or in the future provides services and/or technology(the “Site” or “Sites”). Please take the time to read the full Terms of Use.You accept and agree to be bound by these Terms of Use when you use any of the Sites, including without limitation, when you view, post, or access content or videos on any of the Sites.If you do not agree to these Terms of Use you should not access or use the Sites.Your breach of any obligations under these Terms of Use may result in immediate suspension or termination of your access to the Site.";
            html += "          <br><br>";
            // Every row below has two cells. valign='top' on the number cell keeps the number at
            // the top of the row even when the text cell beside it wraps over many lines.
            html += "          <table id = \"terms\">";
            // Heading rows leave the first cell empty, so the heading lines up with the text
            // column rather than the number column.
            html += "          <tr> <td  valign='top'></ td> <td><h3>1. General Rules.</h3></td></tr>";
            // Body rows put the bold number in the first cell and a bold title plus text in the
            // second. The single "<br/>" before 1.1 pushes the number down one line inside its
            // top-aligned cell.
            html += "            <tr><td valign='top'><br/><strong>1.1.</strong></td><td><strong>Governing Terms.</strong> These Terms of Use, along with any additional terms and conditions that are referenced herein or that are presented elsewhere on our Sites in relation to a specific service or feature (collectively, “Terms of Use”) and the Contoso Remit Privacy Policy, set forth the terms and conditions that apply to your use of www.contoso-remit.example and its related Sites.Contoso Remit may terminate or suspend these Terms of Use at any time without notice to you.Without limiting the foregoing, Contoso Remit shall have the right to immediately terminate Your Account in the event of any conduct by you that Contoso Remit, in its sole discretion, considers to be unacceptable, or in the event of any breach by you of these Terms of Use.The material provisions of these Terms of Use shall survive termination of these Terms of Use.</td></tr>";
            // From here on most number cells start with two breaks, which move the number down two
            // lines. The text cell has no matching breaks, so its first line starts at the top of
            // the row.
            html += "            <tr><td valign='top'><br/><br/><strong>1.2.</strong></td><td><strong>Changes to Terms of Use.</strong> Contoso Remit may modify the Terms of Use, or any part thereof, or add, change, or remove terms at any time, and such additions, changes, deletions, or other modifications are effective immediately upon posting. Your use of the Site after such posting shall be deemed to constitute acceptance by you of such additions, changes, deletions, or other modifications.</td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>1.3.</strong></td><td><strong>Changes to Site.</strong> Contoso Remit may change or discontinue any aspect, service or feature of the Site at any time, including, but not limited to, content, hours of availability, and equipment needed for access or use.</td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>1.4.</strong></td><td><strong>Equipment.</strong> You are responsible for obtaining and maintaining all connectivity, computer software, hardware and other equipment needed for access to and use of the Site and all charges related to the same.</td></tr>";
            // Heading rows for later sections put their breaks in the text cell, before the h3, to
            // leave space above each new section.
            html += "            <tr><td  valign='top'></td><td><br/><br/><h3>2.Contoso Remit Content; Trademarks; Copyrights; Other Intellectual Property.</h3></td></tr>";
            // The text cell stays open at the end of this string, and the next string closes the
            // cell and the row. When editing this clause, keep the two strings together so the row
            // stays complete.
            html += "            <tr><td valign='top'><strong><br/>2.1.</strong></td><td><strong>Property of Contoso Remit.</strong>  Except as explicitly provided in these Terms of Use, nothing herein shall be construed as granting or conferring on you any license or right, by implication, estoppel or otherwise, under any law(whether common law or statutory), rule or regulation, including, without limitation, those related to copyright or other intellectual property rights.You acknowledge and agree that title, ownership and all rights (including intellectual property rights) in and to the content of, and materials published on, the Sites are and shall remain the property of Contoso Remit(or such other third party that may have granted Contoso Remit rights in such content).";
            html += "            </td></tr>";
            // Subsection 2.2 has no bold title in its text cell. Only the number column marks it.
            html += "            <tr><td valign='top'><br/><br/><strong>2.2.</strong></td><td>Contoso Remit and Contoso Holdings, Inc. is a registered trademark of Contoso Holdings, Inc. All of Contoso Remit’s trademarks, service marks, and trade names, and the goodwill associated therewith shall remain the sole and exclusive property of Contoso Remit and, except as otherwise explicitly provided in these Terms of Use, may not be used by you without the express prior written consent of Contoso Remit.";
            html += "            </td></tr>";
            // Same open-cell pattern: the clause text ends without closing tags, and the next
            // string supplies "</td></tr>". Its different indentation has no effect on rendering.
            html += "            <tr><td valign='top'><br/><br/><strong>2.3.</strong></td><td>All content published, provided, and distributed by Contoso Remit are protected by copyright pursuant to U.S.and international copyright laws.Except as explicitly provided in these Terms of Use or with the express prior written consent of Contoso Remit (which may be granted or withheld in Contoso Remit’s sole and absolute discretion), you may not modify, publish, republish, transmit, retransmit, reproduce, participate in the transfer or sale of, reproduce, create new works from, distribute, perform, display, or in any way exploit or otherwise use, any of the content of the Sites, including any images contained in the content of the Sites, including but not limited to downloading or using content as stand-alone files, software or other computer-readable or computer-executable code, in whole or in part(collectively, the “Use Restrictions”). To the extent any action or use constituting a violation of the Use Restrictions is otherwise explicitly permitted or authorized pursuant to these Terms of Use, such authorization is not intended to and shall not vest in you any ownership interests or other rights of any kind beyond those expressly granted herein.Unauthorized use of the Site, including usage of the Site in violation of the Use Restrictions, shall be a material breach of these Terms of Use and may subject you to legal action.You agree to abide by any and all additional copyright notices or restrictions contained in any content accessed via the Site.";
            html += "       </td></tr>";
            // The longest single cell in the table. The lettered items (a) to (f) are inline text,
            // not list elements, so they wrap as one paragraph.
            html += "            <tr><td valign='top'><br/><br/><strong>2.4.</strong></td><td><strong>Digital Millennium Copyright Act Notice.</strong> The Digital Millennium Copyright Act of 1998 (the “DMCA”) provides recourse for copyright owners who believe that material appearing on the Internet infringes their rights under U.S.copyright law.If you have a good faith belief that materials hosted by Contoso Remit infringe your copyright, you (or your authorized representative) may send Contoso Remit a notice requesting that the material be removed, or access to it blocked.The notice must include the following information: (a) a physical or electronic signature of a person authorized to act on behalf of the owner of an exclusive right that is allegedly being infringed upon; (b) identification of the copyrighted work claimed to have been infringed upon(or if multiple copyrighted works located on the site are covered by a single notification, a representative list of such works); (c) identification of the material that is claimed to be infringing or the subject of infringing activity, and information reasonably sufficient to allow Contoso Remit to locate the material on the site; (d) the name, address, telephone number, and e-mail address(if available) of the complaining party; (e) a statement that the complaining party has a good faith belief that use of the material in the manner complained of is not authorized by the copyright owner, its agent, or the law; and(f) a statement that the information in the notification is accurate, and under penalty of perjury, that the complaining party is authorized to act on behalf of the owner of an exclusive right that is allegedly infringed.If you believe in good faith that a notice of copyright infringement has been wrongly filed with Contoso Remit against you, the DMCA permits you to send Contoso Remit a counter-notice.Notices and counter-notices must meet the then-current statutory requirements imposed by the DMCA; see http://www.copyright.gov for details. Notices and counter-notices with respect to the Website should be sent to Contoso Remit, Inc., Attn: Legal Department and the owner of the Web site through which you may have requested the Company’s services (the “Client”).  Contoso Remit suggests that users consult their legal advisor before filing a notice or counter-notice. Also, be aware that there can be penalties for false claims under the DMCA. It is Contoso Remit’s policy to terminate relationships regarding content with third parties who repeatedly infringe the copyrights of others.";
            html += "            </td></tr>";
            // The empty h3 in the first cell adds no text, so that cell stays blank, as it does in
            // the other heading rows.
            html += "            <tr><td  valign='top'><h3></h3></td><td><br/><br/><h3>3. Third Party Sites.</h3></td></tr>";
            html += "            <tr><td valign='top'><br/><strong>3.1.</strong></td><td>Certain aspects of, or links contained on, the Site may link to websites, social media, or services operated by parties other than, and unaffiliated with, Contoso Remit.Such links are provided for convenience only. Contoso Remit does not control such third-party websites or social media and is not responsible for any content thereon, including with respect to any comments posted on such third-party websites or social media.Contoso Remit’s inclusion of links to such third-party websites and/or social media does not amount to or imply any endorsement or warranty of the material on such sites or media or any association with their owners or operators.You agree that Contoso Remit is not responsible for any such third-party websites or social media and services or any content thereon and agree to hold Contoso Remit harmless from any and all claims or liability arising from your use of such third-party websites, social media, or services. Any concerns or questions related to third-party websites or social media should be directed to the webmaster or other appropriate contact person for such third party.";
            html += "            </td></tr>";
            // Heading row for section 4, with the same two-cell shape as the other heading rows:
            // nothing visible on the left and the h3 on the right.
            html += "            <tr><td ><h3  valign='top'></h3></td><td><br/><br/><h3>4. Accounts, Security, and Privacy.</h3></td></tr>";
            // Subsections 4.1 to 4.9 follow, each with its spacer breaks in the number cell and
            // the closing tags on the next string.
            html += "            <tr><td valign='top'><br/><br/><strong>4.1.</strong></td><td><strong>Registering Accounts.</strong> You may be given the opportunity to register online to create a user account (“Your Account”) that may allow you to receive information from Contoso Remit and/or to participate in certain features on our Site.As part of creating Your Account, you will be required to provide Contoso Remit with certain registration information, all of which must be accurate and updated, and which may include, without limitation, an authorized contact person’s name, business address, business phone number, facsimile number, e-mail address, etc.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>4.2.</strong></td><td><strong>Privacy.</strong> Contoso Remit is committed to protecting your privacy and will use the information you provide in accordance with the Contoso Remit Privacy Policy.Contoso Remit uses the information it collects about clients to enhance the quality of the services that it provides.Technologies are rapidly changing as are the services that Contoso Remit offers. Therefore, these policies are subject to change. By using the Site, you consent to the collection and use of this information by Contoso Remit.Sometimes, Contoso Remit may request that you verify the information collected, either by sending you an e-mail to check an online database or by mail, facsimile or telephone.Contoso Remit does not sell, trade, or rent its subscribers’ personal information to others. Contoso Remit may provide aggregate statistics about its customers, sales, traffic patterns, and related site information to others, but these statistics will include no personally identifying information.Notwithstanding the foregoing, Contoso Remit may release account information when it believes, in good faith, that such release is reasonably necessary to (i) comply with law, (ii) enforce or apply the terms of any user agreements or (iii) protect the rights, property or safety of Contoso Remit, its users, or others.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>4.3.</strong></td><td><strong>Password and Security.</strong> You hereby agree to maintain as confidential and not disclose any username or password to any person.Contoso Remit may change your password at any time, provided that Contoso Remit shall provide you with written notice of such change prior to, or as soon as reasonably practicable after, such change.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>4.4.</strong></td><td>You agree and acknowledge that under certain circumstances, Contoso Remit may store your IP address(es) or other information transmitted by your computer(s) or network as are reasonably necessary for Contoso Remit to identify you and provide access to the Site.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>4.5.</strong></td><td><strong>Account Usage.</strong> You assume full and total responsibility for all usage or activity on Your Account, including use of Your Account by any third party, whether or not authorized by you, and agree to indemnify and hold Contoso Remit harmless from any claims arising from or as a result of such usage.You shall immediately notify Contoso Remit of any known or suspected unauthorized use of Your Account, or any known or suspected breach of security, including loss, theft, or unauthorized disclosure of Your Account information and agree to fully cooperate with Contoso Remit in good faith and as reasonably required to remedy such security breach.";
            html += "            </td></tr>";
            // Subsection 4.6 is the only text cell holding a list. It contains a lead-in
            // paragraph, a bulleted list of six exceptions and a closing paragraph, and the cell
            // stays open until after the list.
            html += "            <tr><td valign='top'><br/><br/><strong>4.6.</strong></td><td><strong>Payment Authorization and Payment Remittance.</strong> By providing the Service with account information of the Payee to which you wish to direct payments, you authorize the Service to follow the Payment Instructions that it receives through the payment system. In order to process payments more efficiently and effectively, the Service may edit or alter payment data or data formats in accordance with Payee directives. For Bill Payments only, if you choose to utilize a Payment Account that is a credit card account, you understand and acknowledge that the Service does not perform any identity verification on such credit card accounts. When the Service receives a Payment Instruction, you authorize the Service to debit your Payment Account and remit funds on your behalf so that the funds arrive as close as reasonably possible to the Scheduled Payment Date designated by you. You certify that any Payment Account you add to your profile is an account from which you are authorized to make payments, and any payment you make using the Service will debit/charge a Payment Account that you are legally authorized to use.You also authorize the Service to credit your Payment Account for payments returned to the Service.The Service will use its best efforts to make all your payments properly.However, the Service shall incur no liability and any Service Guarantee shall be void if the Service is unable to complete any payments initiated by you because of the existence of any one or more of the following circumstances:";
            // Two breaks separate the lead-in sentence from the bullet list below it.
            html += "            <br><br>";
            // An unordered list, so the items show bullets instead of numbers. The inline margin
            // sets 20 pixels on every side of the list, which indents it within the text cell.
            html += "            <ul style=\"margin: 20px\">";
            // Each item is built the same way: the opening tag, the text string with its leading
            // gap, a break pair, and the closing tag.
            html += "              <li>";
            // The two &nbsp; entities add a fixed gap before each item's text. Ordinary spaces
            // there would collapse to nothing at the start of the line.
            html += "                &nbsp;&nbsp;If, through no fault of the Service, your Payment Account does not contain sufficient funds to complete the transaction or the transaction would exceed the credit limit of your overdraft account;";
            html += "                <br><br>";
            html += "              </li>";
            html += "              <li>";
            html += "                &nbsp;&nbsp;If, through no fault of the Service, your Payment Account does not include valid information to complete the transaction, such as invalid account numbers, invalid expiration date, etc.";
            html += "                <br><br>";
            html += "              </li>";
            html += "              <li>";
            html += "                &nbsp;&nbsp;The payment processing center is not working properly and you know or have been advised by the Service about the malfunction before you execute the transaction.";
            html += "                <br><br>";
            html += "              </li>";
            html += "              <li>";
            html += "                &nbsp;&nbsp;If, through no fault of the Service, a Payee that makes available to you split-payment functionality(in which your payment may be split and allocated in various ways that such Payee may offer) does not split and/or allocate the payment in accordance with your Payment Instruction;";
            html += "                <br><br>";
            html += "              </li>";
            html += "              <li>";
            // This item has no trailing break pair, so the next bullet follows it with only the
            // list's normal item spacing.
            html += "                &nbsp;&nbsp;You have not provided the Service with the correct Payment Account information, or the correct name, address, phone number, or account information for the Payee; and/or,";
            html += "              </li>";
            html += "              <li>";
            html += "                &nbsp;&nbsp;Circumstances beyond control of the Service(such as, but not limited to, fire, flood, or interference from an outside force) prevent the proper execution of the transaction and the Service has taken reasonable precautions to avoid those circumstances.";
            html += "               <br><br>";
            html += "              </li>";
            // Closing the list returns to the still-open 4.6 text cell.
            html += "            </ul>";
            // The closing paragraph of 4.6 follows the list in the same cell. The cell and the row
            // close on the next string.
            html += "           Provided none of the foregoing exceptions are applicable, if the Service causes an incorrect amount of funds to be removed from your Payment Account or causes funds from your Payment Account to be directed to a payee which does not comply with your Payment Instructions, the Service shall be responsible for returning the improperly transferred funds to your Payment Account, and for directing to the proper Payee any previously misdirected transactions.";
            html += "            </td></tr>";
            // As in every body row, the number sits in a top-aligned first cell with two spacer
            // breaks.
            html += "            <tr><td valign='top'><br/><br/><strong>4.7.</strong></td><td><strong>Payment Methods.</strong> The Service reserves the right to select the method in which to remit funds on your behalf to your Payee.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>4.8.</strong></td><td><strong>Payment Cancellation Requests.</strong> For Bill Payments only, if a Scheduled Payment is one you scheduled using a Payment Account that is a checking account, you may cancel or edit such Scheduled Payment by following the directions within the application.There is no charge for canceling or editing a Scheduled Payment.Once the Service has begun processing any Bill Payment, it cannot be cancelled or edited.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>4.9.</strong></td><td><strong>Stop Payment Requests.</strong> The Service cannot assist with a stop payment request for any Bill Payment scheduled using a Payment Account that is a credit card account; in such case, you must contact your credit card company directly.The following applies only to Bill Payments scheduled using a Payment Account that is a checking account: The Service's ability to process a stop payment request will depend on the Bill Payment method and whether or not a Bill Payment has cleared. The Service may also not have a reasonable opportunity to act on any stop payment request after a Bill Payment has been processed. If you desire to stop any Bill Payment that has already been processed, you must contact customer service. Although the Service will make every effort to accommodate your request, the Service will have no liability for failing to do so. The Service may also require you to present your request in writing within fourteen (14) days. The charge for each stop payment request will be the current charge for such service as set out in the applicable fee schedule.";
            html += "            </td></tr>";
            // Heading row for section 5. Its cell and row are closed at the start of the next
            // string, not in this one.
            html += "            <tr><td  valign='top'><h3></h3></td><td><br/><br/><h3>5. Representations and Warranties; Disclaimer of Warranty.</h3>";
            // One string both ends the section 5 heading row and opens row 5.1. If the two strings
            // are split or reordered, the closing tags must still come before the new row.
            html += "            </td></tr><tr><td valign='top'><br/><br/><strong>5.1.</strong></td><td>YOU EXPRESSLY AGREE THAT USE OF THE SITE IS AT YOUR SOLE RISK.NEITHER CONTOSO REMIT, ITS PARENT, SUBSIDIARIES, ITS OTHER AFFILIATES NOR ANY OF THEIR RESPECTIVE EMPLOYEES, REPRESENTATIVES, AGENTS, THIRD PARTY CONTENT PROVIDERS OR LICENSORS WARRANT THAT THE SITE WILL BE UNINTERRUPTED OR ERROR FREE; NOR DO THEY MAKE ANY WARRANTY AS TO THE RESULTS THAT MAY BE OBTAINED FROM USE OF THE SITE, OR AS TO THE ACCURACY, RELIABILITY OR CONTENT OF ANY INFORMATION, SERVICE, OR MERCHANDISE PROVIDED THROUGH THE SITE.";
            html += "            </td></tr>";
            // The disclaimer is typed in capitals in the literal itself. No styling changes its
            // case, so any edit must keep the capitals by hand.
            html += "            <tr><td valign='top'><br/><br/><strong>5.2.</strong></td><td>YOU AGREE THAT THE USE OF AND ACCESS TO THE SITE IS STRICTLY ON AN “AS IS” AND “AS AVAILABLE” BASIS WITHOUT WARRANTIES OF ANY KIND, EITHER EXPRESS OR IMPLIED, AND CONTOSO REMIT SPECIFICALLY AND EXPRESSLY DISCLAIMS ANY AND ALL REPRESENTATIONS OR WARRANTIES, EXPRESS OR IMPLIED, INCLUDING, WITHOUT LIMITATION, ANY REPRESENTATIONS OR WARRANTIES OF TITLE, WARRANTIES OF MERCHANTABILITY OR FITNESS FOR A PARTICULAR PURPOSE AND ANY WARRANTIES THAT MAY ARISE FROM COURSE OF DEALING, COURSE OF PERFORMANCE OR USAGE OF TRADE, WITH RESPECT TO THE OPERATION OF THE SITE, THE CONTENT OR INFORMATION CONTAINED THEREIN, OR THE SITE.NO WARRANTY OF ANY KIND IS IMPLIED REGARDING REIMBURSEMENT FOR LOSSES OF INCOME DUE TO DISRUPTION OF SERVICE BY CONTOSO REMIT OR USE OF THE SITE BY YOU. CONTOSO REMIT MAKES EVERY REASONABLE EFFORT TO ASSURE THAT ALL INFORMATION PUBLISHED BY IT IS CORRECT; HOWEVER, CONTOSO REMIT DISCLAIMS ANY LIABILITY FOR ERRORS IN THE SITE.YOU ASSUME THE RISK OF POSSIBLE ERRORS CONTAINED IN THE SITE.YOU AGREE TO INDEPENDENTLY VERIFY ANY INFORMATION YOU INTEND TO RELY UPON, AND, IF REASONABLY NECESSARY, YOU SHOULD SEEK THE ASSISTANCE OF AN ATTORNEY IN DOING SO.NOTWITHSTANDING ANYTHING TO THE CONTRARY CONTAINED IN THESE TERMS OF USE, THIS IS A COMPREHENSIVE LIMITATION OF LIABILITY AND IN NO EVENT SHALL CONTOSO REMIT AND ITS SUBSIDIARIES, PARENT COMPANIES, AFFILIATES, SHAREHOLDERS, MEMBERS, DIRECTORS, OFFICERS, EMPLOYEES, AGENTS, REPRESENTATIVES, LICENSORS, SUCCESSORS, AND ASSIGNS (“THE CONTOSO REMIT PARTIES”) BE LIABLE, JOINTLY OR SEVERALLY, TO YOU OR ANY OTHER PERSON OR ENTITY AS A RESULT OF YOUR ACCESS OR USE OF THE SITE, INCLUDING, WITHOUT LIMITATION, FOR INDIRECT, PERSONAL INJURY, PROPERTY DAMAGE, COST OF SUBSTITUTE GOODS OR SERVICES, LOSS OF DATA, LOSS OF GOODWILL, WORK STOPPAGE, COMPUTER AND/OR DEVICE OR TECHNOLOGY FAILURE OR MALFUNCTION, CONSEQUENTIAL, SPECIAL, INCIDENTAL, PUNITIVE, OR EXEMPLARY DAMAGES, LOST PROFITS, LOST SAVINGS, AND LOST REVENUES, OR OTHER PECUNIARY LOSS(COLLECTIVELY, “THE DAMAGES”), WHETHER OR NOT CHARACTERIZED IN NEGLIGENCE, TORT, CONTRACT, OR ANY OTHER THEORY OF LAW AND/OR LIABILITY, EVEN IF ANY OF THE CONTOSO REMIT PARTIES HAVE BEEN ADVISED OF THE POSSIBILITY OF OR COULD HAVE FORESEEN ANY OF THE DAMAGES, AND IRRESPECTIVE OF ANY FAILURE OF AN ESSENTIAL PURPOSE OF A LIMITED REMEDY, ARISING OUT OF USE OF THE SITE OR ANY ALLEGED FAILURE OF PERFORMANCE, ERROR, OMISSION, INTERRUPTION, DELETION, DEFECT, OR DELAY IN SERVICE, OPERATION, OR TRANSMISSION OF THE SITES, OR ANY ALLEGED COMPUTER VIRUS, COMMUNICATION LINE FAILURE, THEFT OR DESTRUCTION OF PROPERTY, AND/OR UNAUTHORIZED ACCESS TO, ALTERATION OF, OR USE OF OR POSTING OF ANY RECORD, CONTENT, OR TECHNOLOGY, PERTAINING TO OR ON THE SITES.IF ANY APPLICABLE AUTHORITY HOLDS ANY PORTION OF THIS SECTION TO BE UNENFORCEABLE, THEN THE CONTOSO REMIT PARTIES’ LIABILITY WILL BE LIMITED TO THE FULLEST POSSIBLE EXTENT PERMITTED BY APPLICABLE LAW.";
            html += "            </td></tr>";
            // Rows 5.3 and 5.4 return to the bold-title pattern used in sections 1 to 4.
            html += "            <tr><td valign='top'><br/><br/><strong>5.3.</strong></td><td><strong>Unauthorized Access.</strong> Contoso Remit disclaims any and all liability of any kind for any unauthorized access to or use of your personally identifiable information.By accessing the Site, you acknowledge and agree to Contoso Remit’s disclaimer of any such liability. If you do not agree, you should not access or use the Site.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>5.4.</strong></td><td><strong>Indemnification.</strong> You agree to indemnify, defend, and hold harmless Contoso Remit and its subsidiaries, parent companies, officers, directors, employees, affiliates, agents, representatives, licensors and suppliers from and against all claims, actions, proceedings, damages, losses, costs, and expenses (including reasonable attorneys’ fees) arising or resulting from use of the Site by you or Your Account, which includes but is not limited to: (i) the use of or reliance on any information, material, or content of the Site by you or any third party to whom You have provided such information, material, or content, regardless of whether or not such information, material or content contained any errors or omissions and whether or not Contoso Remit was aware or should have been aware of any such errors or omissions; (ii) Your violation or breach of these Terms of Use; (iii) Your negligent acts or omissions or willful misconduct; or(iv) any allegation that Your use of or access to the Site infringes upon the patent, trademark, copyright, trade name, trade secret, or other proprietary and/or intellectual property rights of any third party.Your duty to indemnify, defend and hold harmless Contoso Remit under these Terms of Use shall survive the termination, cancellation, or expiration of your use of the Site.  Contoso Remit reserves the right to take over the exclusive defense of any claim for which we are entitled to indemnification under this Section.In such event, you shall provide Contoso Remit with such cooperation as is reasonably requested by Contoso Remit.";
            html += "            </td></tr>";
            // The breaks in this heading row sit inside the h3, after its start tag, whereas
            // earlier heading rows put them before it. Both forms add space above the heading
            // text.
            html += "            <tr><td><h3  valign='top'></h3></td><td><h3><br/><br/>6. Miscellaneous.</h3>";
            // Same pattern as section 5: the heading row's cell and row close at the start of this
            // string, before row 6.1 opens.
            html += "            </td></tr><tr><td valign='top'><br/><strong>6.1.</strong></td><td><strong>Governing Law and Venue.</strong> These Terms of Use shall be governed by and shall be construed in accordance with the laws of the State of Utah, without regard to its conflicts of law principles. Any action or proceeding between you and Contoso Remit relating to or arising out of these Terms of Use or your use of the Site shall be commenced and maintained exclusively in the state or federal courts in the State of Utah, and you hereby consents to the exclusive jurisdiction and venue of any state or federal court in the State of Utah.";
            html += "            </td></tr>";
            // Rows 6.2 to 6.9 each follow the same shape: number cell, bold title, text, with the
            // closing tags on the next string.
            html += "            <tr><td valign='top'><br/><br/><strong>6.2.</strong></td><td><strong>No Third Party Beneficiaries.</strong> These Terms of Use shall be binding upon and inure solely to the benefit of the Parties and their respective permitted successors or assigns. Nothing herein, express or implied, is intended to or shall confer upon any other person or entity any legal or equitable right, benefit, or remedy of any nature whatsoever.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.3.</strong></td><td><strong>Assignment.</strong> Contoso Remit may assign these Terms of Use for any reason, in whole or in part, without your consent, including without limitation as a result of an event of a reorganization, merger, consolidation or sale of all or substantially all of its assets or stock.You may not assign these Terms of Use without Contoso Remit’s prior written consent.  Any assignment in violation of this section is null and void, ab initio.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.4.</strong></td><td><strong>Severability.</strong> If any provision of these Terms of Use is declared void or unenforceable by any court of competent jurisdiction in a final, non-appealable order or judgment, then all remaining provisions of these Terms of Use shall remain in full force and effect unless otherwise agreed to in writing by the Parties.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.5.</strong></td><td><strong>Waiver; Remedies Cumulative.</strong> The rights and remedies of the Parties are cumulative and not alternative. Neither any failure nor any delay by Contoso Remit in exercising any right, power, or privilege under these Terms of Use or any of the documents referred to in these Terms of Use will operate as a waiver of such right, power, or privilege or any future exercise thereof, and no single or partial exercise of any such right, power, or privilege will preclude any other or further exercise of such right, power or privilege, or the exercise (or future exercise) of any other right, power, or privilege.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.6.</strong></td><td><strong>Headings.</strong> Headings or titles to sections or subsections in these Terms of Use are for convenience of reference only and shall not affect the meaning or interpretation of these Terms of Use or any part hereof.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.7.</strong></td><td><strong>Compliance with Laws.</strong> You shall ensure that any activities undertaken by you, or any person authorized by you, pursuant to these Terms of Use and any use of or access to the Services shall comply with all laws, rules, and regulations of the United States and other applicable jurisdictions, as such may be amended and in effect from time to time.Without limiting the foregoing, you recognize the global nature of the Internet, and further agree to comply with all local rules regarding online conduct and acceptable content.Specifically, you agree to comply with all applicable laws regarding the transmission of technical data exported from the United States or the country in which you may reside or access the Site.";
            html += "          </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.8.</strong></td><td><strong>Consent to Communication.</strong> You agree that Contoso Remit reserves the right to send electronic or paper mail to you for the purpose of informing you of changes or additions to the Site or the Terms of Use.You further agree that from time to time Contoso Remit may contact you via electronic or paper mail for the purpose of soliciting feedback or participation in user surveys relating to the Site. Any information obtained from you will not be shared with any third parties except in aggregate form, in which case you will not be identified in any manner as a respondent. You shall have no obligation to participate in or respond to any such survey.";
            html += "            </td></tr>";
            html += "            <tr><td valign='top'><br/><br/><strong>6.9.</strong></td><td><strong>Entire Agreement.</strong> These Terms of Use and all other documents or agreements referenced herein, including without limitation the Contoso Remit Privacy Policy, constitute the entire agreement between the Parties with respect to its subject matter and supersedes all prior or contemporaneous agreements, representations, and understandings of the Parties, whether written or oral. There are no representations, promises, warranties, covenants, or undertakings other than those contained in these Terms of Use and the Contoso Remit Privacy Policy.";
            html += "            </td></tr>";
            // Ends the table. Everything after it renders full width below the two columns.
            html += "          </table>";
            html += "          <br/><br/>";
            // Plain text in the content div after two breaks, so it belongs to no row.
            html += "        These Terms of Use were last updated January 25, 2016.";
            // The first of three closing divs for the content, container and primary wrappers,
            // innermost first. Indentation inside the literals has no effect.
            html += "</div>";
            html += "      </div>";
            html += "    </div>";
            // A footer outside the primary block, matching the privacy page's footer apart from
            // trailing spaces. No script tags follow it here.
            html += "    <div class=\"container\" id=\"footer\">";
            html += "      <div class=\"line\"></div>";
            html += "      <div class=\"sub-footer\">";
            html += "        <div class=\"copyright\">© 2003 - 2021 Contoso Remit</div>";
            html += "        <div class=\"certified text-right\">";
            html += "        </div>";
            html += "      </div>";
            html += "    </div>";
            // Spaced closing tags again, left for the Replace pass on the next line to repair.
            html += "  </ body></ html> ";
            // Three plain string replacements, applied in order to the whole document, markup and
            // text alike: "< " becomes "<", " >" becomes ">", and "</ " becomes "</". Worked
            // example: "</ td >" is untouched by the first call, becomes "</ td>" after the second
            // and "</td>" after the third. "< h3 >" becomes "<h3 >" and then "<h3>". Any prose
            // with a space after "<" or before ">" would be changed the same way.
            html = html.Replace("< ", "<").Replace(" >", ">").Replace("</ ", "</");
            // Returns the repaired markup as one string.
            return html;
        }

        /// <summary>
        /// Builds a second rendering of the terms of use from one long concatenated literal wrapped
        /// in a div with an inline style. Its table rows have no valign attributes or spacer
        /// breaks, and heading rows give the section number its own h3 in the first cell. Many tags
        /// in the opening part of the literal have a space right after "&lt;". HTML does not read
        /// "&lt;" followed by a space as a tag, so the Replace pass at the end is needed for those
        /// to render as markup at all.
        /// </summary>
        string GetTermsAndConditions()
        {
            string HTMLString = "";


            HTMLString = "<html class=\"no - js\" lang=\"\"><body style=\"    overflow - y: scroll;\" id = \"terms\">";
            // The whole body comes from one expression joined with "+". The "\r\n" sequences are
            // whitespace to HTML and render at most as a single space, so they only change how the
            // source reads. Spaced tags such as "< td >< h3 > 1.</ h3 >" are left for the Replace
            // pass two statements later. The string closes its table but not the outer div, which
            // the next statement closes.
            HTMLString = "<div style=\"    overflow - y: scroll;\">< h2 > CONTOSO REMIT TERMS OF USE </ h2 >\r\n " +
                "At Contoso Holdings, Inc., DBA Contoso Remit(“Contoso Remit”), we have revised the Terms of Use " +
                "for our current and future online and mobile websites, platforms, services, applications, and networks" +
                " owned or operated by Contoso Remit, including without limitation, contoso-remit.example and / or for " +
                "which Contoso Remit currently or in the future provides services and / or technology(the “Site” or " +
                "“Sites”).Please take the time to read the full Terms of Use.You accept and agree to be bound by these " +
                "Terms of Use when you use any of the Sites, including without limitation, when you view, post, or access" +
                " content or videos on any of the Sites.If you do not agree to these Terms of Use you should not access " +
                "or use the Sites.  Your breach of any obligations under these Terms of Use may result in immediate " +
                "suspension or termination of your access to the Site.\r\n<br> < br >\r\n < table >\r\n" +
                "<tr> < td >< h3 > 1.</ h3 ></ td >< td >< h3 > General Rules.</ h3 ></ td ></ tr >                \r\n" +
                "<tr> < td >< strong > 1.1.</ strong ></ td >< td >< strong > Governing Terms.</ strong > " +
                "These Terms of Use, along with any additional terms and conditions that are referenced herein " +
                "or that are presented elsewhere on our Sites in relation to a specific service or feature" +
                "(collectively, “Terms of Use”) and the Contoso Remit Privacy Policy, set forth the terms" +
                " and conditions that apply to your use of www.contoso-remit.example and its related Sites.Contoso" +
                " Remit may terminate or suspend these Terms of Use at any time without notice to you. Without " +
                "limiting the foregoing, Contoso Remit shall have the right to immediately terminate Your Account in" +
                " the event of any conduct by you that Contoso Remit, in its sole discretion, considers to be " +
                "unacceptable, or in the event of any breach by you of these Terms of Use.The material provisions " +
                "of these Terms of Use shall survive termination of these Terms of Use.</td></tr>\r\n" +
                "<tr><td><strong>1.2.</strong></td><td><strong>Changes to Terms of Use.</strong> Contoso Remit may" +
                " modify the Terms of Use, or any part thereof, or add, change, or remove terms at any time, and such" +
                " additions, changes, deletions, or other modifications are effective immediately upon posting. Your " +
                "use of the Site after such posting shall be deemed to constitute acceptance by you of such additions, " +
                "changes, deletions, or other modifications.</td></tr>\r\n" +
                "<tr><td><strong>1.3.</strong></td><td><strong>Changes to Site.</strong> Contoso Remit may change or" +
                " discontinue any aspect, service or feature of the Site at any time, including, but not limited to, " +
                "content, hours of availability, and equipment needed for access or use.</td></tr>\r\n" +
                "<tr><td><strong>1.4.</strong></td><td><strong>Equipment.</strong> You are responsible for obtaining " +
                "and maintaining all connectivity, computer software, hardware and other equipment needed for access " +
                "to and use of the Site and all charges related to the same.</td></tr>\r\n" +
                "<tr><td><h3>2.</h3></td><td><h3>Contoso Remit Content; Trademarks; Copyrights; Other Intellectual Property.</h3></td></tr>\r\n" +
                "<tr><td><strong>2.1.</strong></td><td><strong>Property of Contoso Remit.</strong>  Except as explicitly provided " +
                "in these Terms of Use, nothing herein shall be construed as granting or conferring on you any license or right, by implication, estoppel or " +
                "otherwise, under any law(whether common law or statutory), rule or regulation, including, without limitation, those related to copyright or other intellectual property rights." +
                "You acknowledge and agree that title, ownership and all rights (including intellectual property rights) in and to the content of, and materials published on, the Sites are and shall " +
                "remain the property of Contoso Remit(or such other third party that may have granted Contoso Remit rights in such content).\r\n</td></tr>\r\n" +
                "<tr><td>2.2.</td><td>Contoso Remit and Contoso Holdings, Inc. is a registered trademark of Contoso Holdings, Inc. All of Contoso Remit’s " +
                "trademarks, service marks, and trade names, and the goodwill associated therewith shall remain the sole and exclusive property of Contoso Remit and, except as otherwise explicitly " +
                "provided in these Terms of Use, may not be used by you without the express prior written consent of Contoso Remit.\r\n</td></tr>\r\n" +
                "<tr><td>2.3.</td><td>All content published, provided, and distributed by Contoso Remit are protected by copyright pursuant to U.S." +
                "and international copyright laws.Except as explicitly provided in these Terms of Use or with the express prior written consent of Contoso Remit " +
                "(which may be granted or withheld in Contoso Remit’s sole and absolute discretion), you may not modify, publish, republish, transmit, retransmit, reproduce, participate in the transfer " +
                "or sale of, reproduce, create new works from, distribute, perform, display, or in any way exploit or otherwise use, any of the content of the Sites, including any images contained in the content " +
                "of the Sites, including but not limited to downloading or using content as stand-alone files, software or other computer-readable or computer-executable code, in whole or in part" +
                "(collectively, the “Use Restrictions”). To the extent any action or use constituting a violation of the Use Restrictions is otherwise explicitly permitted or authorized pursuant to these Terms of Use" +
                ", such authorization is not intended to and shall not vest in you any ownership interests or other rights of any kind beyond those expressly granted herein.Unauthorized use of the Site, " +
                "including usage of the Site in violation of the Use Restrictions, shall be a material breach of these Terms of Use and may subject you to legal action." +
                "You agree to abide by any and all additional copyright notices or restrictions contained in any content accessed via the Site.\r\n\r\n</td></tr>\r\n" +
                "<tr><td><strong>2.4.</strong></td><td><strong>Digital Millennium Copyright Act Notice.</strong> The Digital Millennium Copyright Act of 1998 (the “DMCA”) provides recourse for copyright owners " +
                "who believe that material appearing on the Internet infringes their rights under U.S.copyright law.If you have a good faith belief that materials hosted by Contoso Remit infringe your copyright, " +
                "you (or your authorized representative) may send Contoso Remit a notice requesting that the material be removed, or access to it blocked.The notice must include the following information: " +
                "(a) a physical or electronic signature of a person authorized to act on behalf of the owner of an exclusive right that is allegedly being infringed upon; (b) " +
                "identification of the copyrighted work claimed to have been infringed upon(or if multiple copyrighted works located on the site are covered by a single notification, a representative list of such works);" +
                " (c) identification of the material that is claimed to be infringing or the subject of infringing activity, and information reasonably sufficient to allow Contoso Remit to locate the material on the site;" +
                " (d) the name, address, telephone number, and e-mail address(if available) of the complaining party; (e) a statement that the complaining party has a good faith belief that use of the material in " +
                "the manner complained of is not authorized by the copyright owner, its agent, or the law; and(f) a statement that the information in the notification is accurate, and under penalty of perjury, that the" +
                " complaining party is authorized to act on behalf of the owner of an exclusive right that is allegedly infringed.If you believe in good faith that a notice of copyright infringement has been wrongly filed with" +
                " Contoso Remit against you, the DMCA permits you to send Contoso Remit a counter-notice.Notices and counter-notices must meet the then-current statutory requirements imposed by the DMCA; " +
                "see http://www.copyright.gov for details. Notices and counter-notices with respect to the Website should be sent to Contoso Remit, Inc., Attn: Legal Department and the owner of the Web site through which you may have " +
                "requested the Company’s services (the “Client”).  Contoso Remit suggests that users consult their legal advisor before filing a notice or counter-notice. Also, be aware that there can be " +
                "penalties for false claims under the DMCA. It is Contoso Remit’s policy to terminate relationships regarding content with third parties who repeatedly infringe the copyrights of others.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><h3>3.</h3></td><td><h3>Third Party Sites.</h3></td></tr>\r\n" +
                "            <tr><td>3.1.</td><td>Certain aspects of, or links contained on, the Site may link to websites, social media, or services operated by parties other than, " +
                "and unaffiliated with, Contoso Remit.Such links are provided for convenience only. Contoso Remit does not control such third-party websites or social media and is not responsible for any " +
                "content thereon, including with respect to any comments posted on such third-party websites or social media.Contoso Remit’s inclusion of links to such third-party websites and/or social media does not" +
                " amount to or imply any endorsement or warranty of the material on such sites or media or any association with their owners or operators.You agree that Contoso Remit is not responsible for any such " +
                "third-party websites or social media and services or any content thereon and agree to hold Contoso Remit harmless from any and all claims or liability arising from your use of such third-party websites, " +
                "social media, or services. Any concerns or questions related to third-party websites or social media should be directed to the webmaster or other appropriate contact person for such third party.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><h3>4.</h3></td><td><h3>Accounts, Security, and Privacy.</h3></td></tr>\r\n" +
                "            <tr><td><strong>4.1.</strong></td><td><strong>Registering Accounts.</strong> You may be given the opportunity to register online to create a user account (“Your Account”)" +
                " that may allow you to receive information from Contoso Remit and/or to participate in certain features on our Site.As part of creating Your Account, you will be required to provide " +
                "Contoso Remit with certain registration information, all of which must be accurate and updated, and which may include, without limitation, an authorized contact person’s name, business address, " +
                "business phone number, facsimile number, e-mail address, etc.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.2.</strong></td><td><strong>Privacy.</strong> Contoso Remit is committed to protecting your privacy and will use the information you provide in accordance with the Contoso Remit " +
                "Privacy Policy.Contoso Remit uses the information it collects about clients to enhance the quality of the services that it provides.Technologies are rapidly changing as are the services that Contoso Remit offers. " +
                "Therefore, these policies are subject to change. By using the Site, you consent to the collection and use of this information by Contoso Remit.Sometimes, Contoso Remit may request that " +
                "you verify the information collected, either by sending you an e-mail to check an online database or by mail, facsimile or telephone.Contoso Remit does not sell, trade, or rent its subscribers’ personal information" +
                " to others. Contoso Remit may provide aggregate statistics about its customers, sales, traffic patterns, and related site information to others, but these statistics will include no personally identifying information." +
                "Notwithstanding the foregoing, Contoso Remit may release account information when it believes, in good faith, that such release is reasonably necessary to (i) comply with law, (ii) enforce or apply the terms of any user agreements " +
                "or (iii) protect the rights, property or safety of Contoso Remit, its users, or others.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.3.</strong></td><td><strong>Password and Security.</strong> You hereby agree to maintain as confidential " +
                "and not disclose any username or password to any person.Contoso Remit may change your password at any time, provided that Contoso Remit shall provide you with written notice of such change prior to, or as soon as reasonably practicable after, such change.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td>4.4.</td><td>You agree and acknowledge that under certain circumstances, Contoso Remit may store your IP address(es) or other information transmitted by your computer(s) or " +
                "network as are reasonably necessary for Contoso Remit to identify you and provide access to the Site.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.5.</strong></td><td><strong>Account Usage.</strong> You assume full and total responsibility for all usage or activity on Your Account, including use of Your Account by any third party, whether or not authorized by you," +
                " and agree to indemnify and hold Contoso Remit harmless from any claims arising from or as a result of such usage.You shall immediately notify Contoso Remit of any known or suspected unauthorized use of Your Account, or any known or suspected breach of security, " +
                "including loss, theft, or unauthorized disclosure of Your Account information and agree to fully cooperate with Contoso Remit in good faith and as reasonably required to remedy such security breach.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.6.</strong></td><td><strong>Payment Authorization and Payment Remittance.</strong> By providing the Service with account information of the Payee to which you wish to direct payments, you authorize the Service to follow the Payment Instructions that it " +
                "receives through the payment system. In order to process payments more efficiently and effectively, the Service may edit or alter payment data or data formats in accordance with Payee directives. For Bill Payments only, if you choose to utilize a Payment Account that is a credit card account, you understand and acknowledge that the Service does not perform any identity verification on such credit card accounts. " +
                "When the Service receives a Payment Instruction, you authorize the Service to debit your Payment Account and remit funds on your behalf so that the funds arrive as close as reasonably possible to the Scheduled Payment Date designated by you. You certify that any Payment Account you add to your profile is an account from which you are authorized to make payments, and any payment you make using the Service will debit/charge a Payment Account that you are legally authorized to use." +
                "You also authorize the Service to credit your Payment Account for payments returned to the Service." +
                "The Service will use its best efforts to make all your payments properly.However, the Service shall incur no liability and any Service Guarantee shall be void if the Service is unable to complete any payments initiated by you because of the existence of any one or more of the following circumstances:\r\n" +
                "            <br><br>\r\n" +
                "            <ul>\r\n" +
                "              <li>\r\n" +
                "                If, through no fault of the Service, your Payment Account does not contain sufficient funds to complete the transaction or the transaction would exceed the credit limit of your overdraft account;\r\n" +
                "                <br><br>\r\n" +
                "              </li>\r\n" +
                "              <li>\r\n" +
                "                If, through no fault of the Service, your Payment Account does not include valid information to complete the transaction, such as invalid account numbers, invalid expiration date, etc.\r\n" +
                "                <br><br>\r\n" +
                "              </li>\r\n" +
                "              <li>\r\n" +
                "                The payment processing center is not working properly and you know or have been advised by the Service about the malfunction before you execute the transaction.\r\n" +
                "                <br><br>\r\n" +
                "              </li>\r\n" +
                "              <li>\r\n" +
                "                If, through no fault of the Service, a Payee that makes available to you split-payment functionality(in which your payment may be split and allocated in various ways that such Payee may offer) does not split and/or allocate the payment in accordance with your Payment Instruction;\r\n" +
                "                <br><br>\r\n" +
                "              </li>\r\n" +
                "              <li>\r\n" +
                "                You have not provided the Service with the correct Payment Account information, or the correct name, address, phone number, or account information for the Payee; and/or,\r\n" +
                "              </li>\r\n" +
                "              <li>\r\n" +
                "                Circumstances beyond control of the Service(such as, but not limited to, fire, flood, or interference from an outside force) prevent the proper execution of the transaction and the Service has taken reasonable precautions to avoid those circumstances.\r\n" +
                "\r\n" +
                "               <br><br>\r\n" +
                "              </li>\r\n" +
                "            </ul>\r\n" +
                "\r\n" +
                "           Provided none of the foregoing exceptions are applicable, if the Service causes an incorrect amount of funds to be removed from your Payment Account or causes funds from your Payment Account to be directed to a payee which does not comply with your Payment Instructions, the Service shall be responsible for returning the improperly transferred funds to your Payment Account, and for directing to the proper Payee any previously misdirected transactions.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.7.</strong></td><td><strong>Payment Methods.</strong> The Service reserves the right to select the method in which to remit funds on your behalf to your Payee.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.8.</strong></td><td><strong>Payment Cancellation Requests.</strong> For Bill Payments only, if a Scheduled Payment is one you scheduled using a Payment Account that is a checking account, you may cancel or edit such Scheduled Payment by following" +
                " the directions within the application.There is no charge for canceling or editing a Scheduled Payment.Once the Service has begun processing any Bill Payment, it cannot be cancelled or edited.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>4.9.</strong></td><td><strong>Stop Payment Requests.</strong> The Service cannot assist with a stop payment request for any Bill Payment scheduled using a Payment Account that is a credit card account; in such case, you must contact your credit card company directly." +
                "The following applies only to Bill Payments scheduled using a Payment Account that is a checking account: The Service's ability to process a stop payment request will depend on the Bill Payment method and whether or not a Bill Payment has cleared." +
                " The Service may also not have a reasonable opportunity to act on any stop payment request after a Bill Payment has been processed. If you desire to stop any Bill Payment that has already been processed, you must contact customer service. Although the Service will make every effort to accommodate your request, the Service will have no liability for failing to do so." +
                " The Service may also require you to present your request in writing within fourteen (14) days. The charge for each stop payment request will be the current charge for such service as set out in the applicable fee schedule.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><h3>5.</h3></td><td><h3>Representations and Warranties; Disclaimer of Warranty.</h3>\r\n" +
                "            <tr><td>5.1.</td><td>YOU EXPRESSLY AGREE THAT USE OF THE SITE IS AT YOUR SOLE RISK." +
                "NEITHER CONTOSO REMIT, ITS PARENT, SUBSIDIARIES, ITS OTHER AFFILIATES NOR ANY OF THEIR RESPECTIVE EMPLOYEES, REPRESENTATIVES, AGENTS, THIRD PARTY" +
                " CONTENT PROVIDERS OR LICENSORS WARRANT THAT THE SITE WILL BE UNINTERRUPTED OR ERROR FREE; NOR DO THEY MAKE ANY WARRANTY AS TO THE RESULTS THAT MAY BE" +
                " OBTAINED FROM USE OF THE SITE, OR AS TO THE ACCURACY, RELIABILITY OR CONTENT OF ANY INFORMATION, SERVICE, OR MERCHANDISE PROVIDED THROUGH THE SITE.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td>5.2.</td><td>YOU AGREE THAT THE USE OF AND ACCESS TO THE SITE IS STRICTLY ON AN “AS IS” AND “AS AVAILABLE” BASIS WITHOUT WARRANTIES OF ANY KIND, EITHER EXPRESS OR IMPLIED, " +
                "AND CONTOSO REMIT SPECIFICALLY AND EXPRESSLY DISCLAIMS ANY AND ALL REPRESENTATIONS OR WARRANTIES, EXPRESS OR IMPLIED, INCLUDING, WITHOUT LIMITATION, ANY REPRESENTATIONS OR WARRANTIES OF TITLE, " +
                "WARRANTIES OF MERCHANTABILITY OR FITNESS FOR A PARTICULAR PURPOSE AND ANY WARRANTIES THAT MAY ARISE FROM COURSE OF DEALING, COURSE OF PERFORMANCE OR USAGE OF TRADE, WITH RESPECT TO THE OPERATION OF THE SITE," +
                " THE CONTENT OR INFORMATION CONTAINED THEREIN, OR THE SITE.NO WARRANTY OF ANY KIND IS IMPLIED REGARDING REIMBURSEMENT FOR LOSSES OF INCOME DUE TO DISRUPTION OF SERVICE BY CONTOSO REMIT OR USE OF THE SITE BY YOU." +
                " CONTOSO REMIT MAKES EVERY REASONABLE EFFORT TO ASSURE THAT ALL INFORMATION PUBLISHED BY IT IS CORRECT; HOWEVER, CONTOSO REMIT DISCLAIMS ANY LIABILITY FOR ERRORS IN THE SITE.YOU ASSUME THE RISK OF POSSIBLE ERRORS " +
                "CONTAINED IN THE SITE.YOU AGREE TO INDEPENDENTLY VERIFY ANY INFORMATION YOU INTEND TO RELY UPON, AND, IF REASONABLY NECESSARY, YOU SHOULD SEEK THE ASSISTANCE OF AN ATTORNEY IN DOING SO.NOTWITHSTANDING ANYTHING TO THE CONTRARY " +
                "CONTAINED IN THESE TERMS OF USE, THIS IS A COMPREHENSIVE LIMITATION OF LIABILITY AND IN NO EVENT SHALL CONTOSO REMIT AND ITS SUBSIDIARIES, PARENT COMPANIES, AFFILIATES, SHAREHOLDERS," +
                " MEMBERS, DIRECTORS, OFFICERS, EMPLOYEES, AGENTS, REPRESENTATIVES, LICENSORS, SUCCESSORS, AND ASSIGNS (“THE CONTOSO REMIT PARTIES”) BE LIABLE, JOINTLY OR SEVERALLY, TO YOU OR ANY OTHER PERSON OR ENTITY AS A RESULT OF YOUR ACCESS OR" +
                " USE OF THE SITE, INCLUDING, WITHOUT LIMITATION, FOR INDIRECT, PERSONAL INJURY, PROPERTY DAMAGE, COST OF SUBSTITUTE GOODS OR SERVICES, LOSS OF DATA, LOSS OF GOODWILL, WORK STOPPAGE, COMPUTER AND/OR DEVICE OR" +
                " TECHNOLOGY FAILURE OR MALFUNCTION, CONSEQUENTIAL, SPECIAL, INCIDENTAL, PUNITIVE, OR EXEMPLARY DAMAGES, LOST PROFITS, LOST SAVINGS, AND LOST REVENUES, OR OTHER PECUNIARY LOSS(COLLECTIVELY, “THE DAMAGES”)," +
                " WHETHER OR NOT CHARACTERIZED IN NEGLIGENCE, TORT, CONTRACT, OR ANY OTHER THEORY OF LAW AND/OR LIABILITY, EVEN IF ANY OF THE CONTOSO REMIT PARTIES HAVE BEEN ADVISED OF THE POSSIBILITY OF OR COULD HAVE FORESEEN ANY OF THE DAMAGES, " +
                "AND IRRESPECTIVE OF ANY FAILURE OF AN ESSENTIAL PURPOSE OF A LIMITED REMEDY, ARISING OUT OF USE OF THE SITE OR ANY ALLEGED FAILURE OF PERFORMANCE, ERROR, OMISSION, INTERRUPTION, DELETION, DEFECT, OR DELAY IN SERVICE, OPERATION, OR TRANSMISSION OF THE SITES," +
                " OR ANY ALLEGED COMPUTER VIRUS, COMMUNICATION LINE FAILURE, THEFT OR DESTRUCTION OF PROPERTY, AND/OR UNAUTHORIZED ACCESS TO, ALTERATION OF, OR USE OF OR POSTING OF ANY RECORD, CONTENT, OR TECHNOLOGY, PERTAINING TO OR ON THE SITES.IF ANY APPLICABLE AUTHORITY HOLDS" +
                " ANY PORTION OF THIS SECTION TO BE UNENFORCEABLE, THEN THE CONTOSO REMIT PARTIES’ LIABILITY WILL BE LIMITED TO THE FULLEST POSSIBLE EXTENT PERMITTED BY APPLICABLE LAW.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>5.3.</strong></td><td><strong>Unauthorized Access.</strong> Contoso Remit disclaims any and all liability of any kind for any unauthorized access to or use of your personally identifiable information." +
                "By accessing the Site, you acknowledge and agree to Contoso Remit’s disclaimer of any such liability. If you do not agree, you should not access or use the Site.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>5.4.</strong></td><td><strong>Indemnification.</strong> You agree to indemnify, defend, and hold harmless Contoso Remit and its subsidiaries, parent companies, officers, directors, employees, affiliates, agents, representatives, licensors and suppliers from and against all claims, actions, proceedings, damages, losses, costs, and expenses (including reasonable attorneys’ fees) arising or resulting from use of the Site by you or Your Account, " +
                "which includes but is not limited to: (i) the use of or reliance on any information, material, or content of the Site by you or any third party to whom You have provided such information, material, or content, regardless of whether or not such information, material or content contained any errors or omissions and whether or not Contoso " +
                "Remit was aware or should have been aware of any such errors or omissions; (ii) Your violation or breach of these Terms of Use; (iii) Your negligent acts or omissions or willful misconduct; or(iv) any allegation that Your use of or access to the Site infringes upon the patent, trademark, copyright, trade name, trade secret, or other proprietary and/or intellectual property rights of any third party.Your duty to indemnify, defend and hold harmless Contoso Remit under these Terms of Use shall survive the termination, cancellation, or expiration of your use of the Site.  Contoso Remit reserves the right to take over the exclusive defense of any claim for which we are entitled to indemnification under this Section.In such event, you shall provide Contoso Remit with such cooperation as is reasonably requested by Contoso Remit.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><h3>6.</h3></td><td><h3>Miscellaneous.</h3>\r\n" +
                "            <tr><td><strong>6.1.</strong></td><td><strong>Governing Law and Venue.</strong> These Terms of Use shall be governed by and shall be construed in accordance with the laws " +
                "of the State of Utah, without regard to its conflicts of law principles. Any action or proceeding between you and Contoso Remit relating to or arising out of these Terms of Use or your use of the Site shall be commenced and maintained exclusively in the state or federal courts in the State of Utah, and you hereby consents to the exclusive jurisdiction and venue of any state or federal court in the State of Utah.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.2.</strong></td><td><strong>No Third Party Beneficiaries.</strong> These Terms of Use shall be binding upon and inure solely to the benefit of the Parties" +
                " and their respective permitted successors or assigns. Nothing herein, express or implied, is intended to or shall confer upon any other person or entity any legal or equitable right, benefit, or remedy of any nature whatsoever.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.3.</strong></td><td><strong>Assignment.</strong> Contoso Remit may assign these Terms of Use for any reason, in whole or in part, without your consent, including without limitation as a result of an event of a " +
                "reorganization, merger, consolidation or sale of all or substantially all of its assets or stock.You may not assign these Terms of Use without Contoso Remit’s prior written consent." +
                "  Any assignment in violation of this section is null and void, ab initio.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.4.</strong></td><td><strong>Severability.</strong> If any provision of these Terms of Use is declared void or unenforceable by any court of competent jurisdiction in a final, non-appealable order or judgment, then all remaining provisions of these Terms of Use shall remain in full force and effect unless otherwise agreed to in writing by the Parties.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.5.</strong></td><td><strong>Waiver; Remedies Cumulative.</strong> The rights and remedies of the Parties are cumulative and not alternative. Neither any failure nor any delay by Contoso Remit in exercising any right, power, or privilege under these Terms of Use or any of the documents referred to in these Terms of Use will operate as a waiver of such right, power, or privilege or any future exercise thereof, and no single or partial exercise of any such right, power, or privilege will preclude any other or further exercise of such right, power or privilege, or the exercise (or future exercise) of any other right, power, or privilege.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.6.</strong></td><td><strong>Headings.</strong> Headings or titles to sections or subsections in these Terms of Use are for convenience of reference only and shall not affect the meaning or interpretation of these Terms of Use or any part hereof.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.7.</strong></td><td><strong>Compliance with Laws.</strong> You shall ensure that any activities undertaken by you, or any person authorized by you, pursuant to these Terms of Use and any use of or access to the Services shall comply with all laws, rules, and regulations of the United States and other applicable jurisdictions, as such may be amended and in effect from time to time.Without limiting the foregoing, you recognize the global nature of the Internet, and further agree to comply with all local rules regarding online conduct and acceptable content.Specifically, you agree to comply with all applicable laws regarding the transmission of technical data exported from the United States or the country in which you may reside or access the Site.\r\n\r\n          </td></tr>\r\n" +
                "            <tr><td><strong>6.8.</strong></td><td><strong>Consent to Communication.</strong> You agree that Contoso Remit reserves the right to send electronic or paper mail to you for the purpose of informing you of changes or additions to the Site or the Terms of Use." +
                "You further agree that from time to time Contoso Remit may contact you via electronic or paper mail for the purpose of soliciting feedback or participation in user surveys relating to the Site. Any information obtained from you will not be shared with any third parties except in aggregate form, in which case you will not be identified in any manner as a respondent. You shall have no obligation to participate in or respond to any such survey.\r\n" +
                "            </td></tr>\r\n" +
                "            <tr><td><strong>6.9.</strong></td><td><strong>Entire Agreement.</strong> These Terms of Use and all other documents or agreements referenced herein, including without limitation the Contoso Remit Privacy Policy, constitute the entire agreement between the Parties with respect to its subject matter and supersedes all prior or contemporaneous agreements, representations, and understandings of the Parties, whether written or oral. There are no representations, promises, warranties, covenants, or undertakings other than those contained in these Terms of Use and the Contoso Remit Privacy Policy.\r\n" +
                "            </td></tr>\r\n" +
                "          </table>\r\n" +
                "          <br>\r\n\r\n" +
                "        These Terms of Use were last updated January 25, 2016.";
            // Appends the closing tags for the outer div, body and html. The last two are written
            // with a space after "</", which the next statement removes.
            HTMLString += "</div></ body></ html>";
            // The same three-step repair as in the other terms builder. Worked example from this
            // string: "< td >< h3 > 1.</ h3 >" becomes "<td ><h3 > 1.</ h3 >" after the first call
            // and "<td><h3> 1.</ h3>" after the second. The third call then gives "<td><h3>
            // 1.</h3>". The space left before "1." is ordinary text and collapses on screen.
            HTMLString = HTMLString.Replace("< ", "<").Replace(" >", ">").Replace("</ ", "</");
            // Returns the repaired string, which GetHTMLSource assigns to the source's Html
            // property.
            return HTMLString;
        }

        /// <summary>
        /// Auto-implemented command property with a public setter, so a caller can supply the
        /// command. It is null by default.
        /// </summary>
        public ICommand WebViewNavigatedCommand
        {
            get; set;
        }
        /// <summary>
        /// Busy flag. Inside this class, ShowAPIIndicator and HideAPIIndicator toggle it, and it
        /// can also be written from outside.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Writes go through the base class's SetValue with a reference to the backing
                // field, the same route Title and PageSource use.
                SetValue(ref _isBusy, value);
            }
        }
        /// <summary>
        /// The page title. At construction its backing field also decides which document
        /// GetHTMLSource builds.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                // Only updates the field through SetValue. It does not call GetHTMLSource, so
                // PageSource keeps the document chosen in the constructor.
                SetValue(ref _title, value);
            }
        }

        /// <summary>
        /// Exposes the source built in the constructor. The getter returns the same object every
        /// time until the setter replaces it.
        /// </summary>
        public HtmlWebViewSource PageSource
        {
            get
            {
                return _pageSource;
            }
            set
            {
                // A replacement goes through SetValue, unlike the constructor, which writes the
                // field directly.
                SetValue(ref _pageSource, value);
            }
        }

        /// <summary>
        /// Sets the busy flag through the IsBusy setter, so the change takes the same SetValue
        /// route as a write from outside.
        /// </summary>
        void ShowAPIIndicator()
        {
            IsBusy = true;
        }
        /// <summary>
        /// Clears the busy flag through the same setter. Calling it when the flag is already false
        /// just writes false again.
        /// </summary>
        void HideAPIIndicator()
        {
            IsBusy = false;
        }

        /// <summary>
        /// Expression-bodied handler that only clears the busy flag by calling HideAPIIndicator.
        /// </summary>
        void OnNavigated() => HideAPIIndicator();
    }
}
