/*
 * Loads the user-interface text for one of two languages into a single shared object. On first
 * use, the private constructor reads a locale code from a registry value under HKEY_LOCAL_MACHINE,
 * falling back to "en" when no key, no value or a failed read leaves nothing usable. It then picks
 * the embedded XML resource for "ja" or, for any other code, "en". LoadDictionary scans that
 * resource for string elements and copies each element's second attribute into the public field
 * named by its first attribute. Callers read the fields through Current, and nothing reloads them
 * after construction, so a field whose key the resource lacks stays null.
 */
namespace App {
    using System;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Xml;
    using Common.Core.Logging;
    using Microsoft.Win32;

    /// <summary>
    /// Holds one public string field per text key. Within this class, only LoadDictionary assigns
    /// them, and only during construction, so every field starts null and keeps the value from the
    /// last matching element it read. The fields are public and writable, so code elsewhere can
    /// overwrite a value for every user of Current. Nothing here clears or resets them, and there
    /// is no method to switch language while the program runs.
    /// </summary>
    public class Localizer {
        /// <summary>
        /// The locale code chosen by ReadLocaleFromRegistry. After that call returns it is never
        /// null or empty, because every path through it ends by setting "en" when nothing else was
        /// read. Only the constructor consults it, once, to choose which resource to load.
        /// </summary>
        string locale;

        /// <summary>
        /// Link texts come from w2_privacy_link, w2_faq_link and w2_support_link, with the next two
        /// fields loaded from their own w2_..._link keys. The values are stored exactly as the
        /// resource gives them; nothing here checks that they form a usable address.
        /// </summary>
        public string PrivacyLink;
        public string FaqLink;
        public string SupportLink;
        public string DratedexLink;
        public string StoreLink;
        /// <summary>
        /// Filled from keys spelled w2_dropZone_final_content_5 to _7 with a capital Z. The switch
        /// compares keys with exact case, so a resource entry spelled w2_dropzone_final_content_5
        /// would leave these null. Items 1 to 4 of the same series are declared further down and
        /// loaded the same way.
        /// </summary>
        public string DropZoneFinalContent5;
        public string DropZoneFinalContent6;
        public string DropZoneFinalContent7;
        /// <summary>
        /// Loaded from w2_deviceControl_max_reconnect_content_1 to _3. Like every field here, each
        /// stays null if the chosen resource omits its key.
        /// </summary>
        public string DeviceControlMaxReconnectContent1;
        public string DeviceControlMaxReconnectContent2;
        public string DeviceControlMaxReconnectContent3;
        /// <summary>
        /// Loaded from w2_about_activationState_content_1 and _2. The key uses the camel-case
        /// activationState, which is distinct from the w2_about_activation_status_ keys that fill
        /// AboutActivationStatus1 to 5.
        /// </summary>
        public string AboutActivationStateContent1;
        public string AboutActivationStateContent2;
        /// <summary>
        /// Loaded from the lowercase key spelling w2_dropzone_prefs_general_header_1 and _2, unlike
        /// the w2_dropZone_ keys that use a capital Z.
        /// </summary>
        public string DropZonePrefsGeneralHeader1;
        public string DropZonePrefsGeneralHeader2;
        /// <summary>
        /// Loaded from w2_dropzone_do_not_show_content, which also uses a lowercase z.
        /// </summary>
        public string DropZoneDoNotShowContent;
        /// <summary>
        /// Eleven numbered texts loaded from w2_activation_error_1 through w2_activation_error_11.
        /// The number in each field name matches the number at the end of its key, so
        /// ActivationError10 comes from w2_activation_error_10.
        /// </summary>
        public string ActivationError1;
        public string ActivationError2;
        public string ActivationError3;
        public string ActivationError4;
        public string ActivationError5;
        public string ActivationError6;
        public string ActivationError7;
        public string ActivationError8;
        public string ActivationError9;
        public string ActivationError10;
        public string ActivationError11;
        /// <summary>
        /// Nine texts from w2_activation_error_subcode_1 through _9, numbered the same way as their
        /// keys.
        /// </summary>
        public string ActivationErrorSubcode1;
        public string ActivationErrorSubcode2;
        public string ActivationErrorSubcode3;
        public string ActivationErrorSubcode4;
        public string ActivationErrorSubcode5;
        public string ActivationErrorSubcode6;
        public string ActivationErrorSubcode7;
        public string ActivationErrorSubcode8;
        public string ActivationErrorSubcode9;
        /// <summary>
        /// Activation button and dialog texts from the w2_activation_btn_*, w2_activation_title,
        /// w2_activation_congratulations_content and w2_activation_content_1 and _2 keys.
        /// </summary>
        public string ActivationBtnWait;
        public string ActivationBtnOk;
        public string ActivationBtnRegister;
        public string ActivationBtnHint;
        public string ActivationBtnBuy;
        public string ActivationCongratulationsContent;
        public string ActivationTitle;
        public string ActivationContent1;
        public string ActivationContent2;
        /// <summary>
        /// Trial request texts from w2_trial_request_* keys, the three trial errors from
        /// w2_trial_error_1 to _3, and TrialTimerContent from w2_trial_timer_content.
        /// </summary>
        public string TrialRequestBtnRequest;
        public string TrialRequestBtnWait;
        public string TrialError1;
        public string TrialError2;
        public string TrialError3;
        public string TrialTimerContent;
        public string TrialRequestTitle;
        public string TrialRequestSuccessContent;
        public string TrialRequestContent1;
        public string TrialRequestContent2;
        /// <summary>
        /// The trial-expired group is loaded from two key families, w2_trial_expired_* and
        /// w2_trialExpired_*. TrialExpiredContent2 and TrialExpiredContent3 each have a case in
        /// both families. When a resource carries both spellings, whichever element comes later in
        /// the file sets the field.
        /// </summary>
        public string TrialExpiredBtnBuy;
        public string TrialExpiredTitle;
        public string TrialExpiredHeader;
        public string TrialExpiredContent1;
        public string TrialExpiredContent2;
        public string TrialExpiredContent3;
        public string TrialExpiredBtnPurchase;
        public string TrialExpiredBtnRegister;
        public string TrialExpiredVideoTitle;
        public string TrialExpiredVideoContent;
        public string TrialExpiredVideoBtnBuy;
        public string TrialExpiredVideoBtnRegister;
        /// <summary>
        /// Five status texts from w2_about_activation_status_1 to _5, one field per number.
        /// </summary>
        public string AboutActivationStatus1;
        public string AboutActivationStatus2;
        public string AboutActivationStatus3;
        public string AboutActivationStatus4;
        public string AboutActivationStatus5;
        /// <summary>
        /// AboutHeader and AboutFooter are filled from w2_about_header and w2_about_footer.
        /// </summary>
        public string AboutHeader;
        public string AboutFooter;
        public string AboutContent;
        /// <summary>
        /// Update dialog texts: the hint and title, four contents, four errors numbered 1 to 4, and
        /// four button labels from w2_update_btn, w2_update_btn_ok, w2_update_btn_postpone and
        /// w2_update_btn_cancel.
        /// </summary>
        public string UpdateHint;
        public string UpdateTitle;
        public string UpdateContent1;
        public string UpdateContent2;
        public string UpdateContent3;
        public string UpdateContent4;
        public string UpdateError1;
        public string UpdateError2;
        public string UpdateError3;
        public string UpdateError4;
        public string UpdateBtn;
        public string UpdateBtnOk;
        public string UpdateBtnPostpone;
        public string UpdateBtnCancel;
        /// <summary>
        /// Loaded from three w2_simplified_device_name_ keys whose suffixes are in mixed case. The
        /// resource must spell those suffixes exactly as the switch does.
        /// </summary>
        public string SimplifiedDeviceNameIPhone;
        public string SimplifiedDeviceNameIPod;
        public string SimplifiedDeviceNameIPad;
        /// <summary>
        /// Loaded from w2_simplified_data_type_tracks, _videos, _ringtones and _items.
        /// </summary>
        public string SimplifiedDataTypeTracks;
        public string SimplifiedDataTypeVideos;
        public string SimplifiedDataTypeRingtones;
        public string SimplifiedDataTypeItems;
        /// <summary>
        /// Short and full unit texts loaded in pairs, from w2_gb_short and w2_gb_full down to
        /// w2_byte_short and w2_byte_full, plus a separate pair from w2_zero_bytes_short and
        /// w2_zero_bytes_full. This class only stores them and does no size formatting itself.
        /// </summary>
        public string GbShort;
        public string GbFull;
        public string MbShort;
        public string MbFull;
        public string KbShort;
        public string KbFull;
        public string ByteShort;
        public string ByteFull;
        public string ZeroBytesShort;
        public string ZeroBytesFull;
        /// <summary>
        /// Device-control texts. Only DeviceControlMinimizedAnalyzing comes from a minimized key;
        /// the rest come from w2_deviceControl_maximized_* keys.
        /// </summary>
        public string DeviceControlMinimizedAnalyzing;
        public string DeviceControlMaximizedWaiting;
        public string DeviceControlMaximizedBtnDoneClose;
        public string DeviceControlMaximizedAnalyzing;
        public string DeviceControlMaximizedAcr;
        public string DeviceControlMaximizedReconnectHeader;
        public string DeviceControlMaximizedReconnectContent;
        public string DeviceControlMaximizedUploadingBtnCancel;
        public string DeviceControlMaximizedNoSpaceContent;
        /// <summary>
        /// SuccessHeader1 comes from w2_deviceControl_maximized_successScreen_header, which has no
        /// number. SuccessHeader2 and 3 come from keys ending in header2 and header3, with no
        /// underscore before the digit.
        /// </summary>
        public string DeviceControlMaximizedSuccessHeader1;
        public string DeviceControlMaximizedSuccessHeader2;
        public string DeviceControlMaximizedSuccessHeader3;
        /// <summary>
        /// The success content fields come from keys ending _content_1 to _content_4, with an
        /// underscore, unlike the header keys.
        /// </summary>
        public string DeviceControlMaximizedSuccessContent1;
        public string DeviceControlMaximizedSuccessContent2;
        public string DeviceControlMaximizedSuccessContent3;
        public string DeviceControlMaximizedSuccessContent4;
        /// <summary>
        /// Popup texts from w2_dropZone_preferences_popup_header and
        /// w2_dropZone_preferences_popup_content_1 to _5.
        /// </summary>
        public string DropZonePreferencesPopupHeader;
        public string DropZonePreferencesPopupContent1;
        public string DropZonePreferencesPopupContent2;
        public string DropZonePreferencesPopupContent3;
        public string DropZonePreferencesPopupContent4;
        public string DropZonePreferencesPopupContent5;
        /// <summary>
        /// Loaded from w2_dropZone_freeSpace_content and w2_dropZone_btn_selectFiles, both with a
        /// capital Z.
        /// </summary>
        public string DropZoneFreeSpaceContent;
        public string DropZoneBtnSelectFiles;
        public string ItunesRestrictionsHeader;
        public string ItunesRestrictionsContent1;
        public string ItunesRestrictionsContent2;
        public string ItunesRestrictionsContent3;
        public string ItunesRestrictionsBtnContinue;
        public string ItunesRestrictionsBtnClose;
        /// <summary>
        /// Loaded from w2_notActivated_header, _content_1, _content_2, _btn_purchase and
        /// _btn_register.
        /// </summary>
        public string NotActivatedHeader;
        public string NotActivatedContent1;
        public string NotActivatedContent2;
        public string NotActivatedBtnPurchase;
        public string NotActivatedBtnRegister;
        /// <summary>
        /// Loaded from w2_notConnected_header and w2_notConnected_footer.
        /// </summary>
        public string NotConnectedHeader;
        public string NotConnectedFooter;
        /// <summary>
        /// Loaded from w2_notVerified_header, three numbered contents and w2_notVerified_footer.
        /// </summary>
        public string NotVerifiedHeader;
        public string NotVerifiedContent1;
        public string NotVerifiedContent2;
        public string NotVerifiedContent3;
        public string NotVerifiedFooter;
        /// <summary>
        /// Seven top panel headers, each from a w2_topPanel_*_header key whose middle part matches
        /// the field name, for example w2_topPanel_check_update_header for
        /// TopPanelCheckUpdateHeader.
        /// </summary>
        public string TopPanelAboutHeader;
        public string TopPanelRegisterHeader;
        public string TopPanelTrialRequestHeader;
        public string TopPanelCheckUpdateHeader;
        public string TopPanelFaqHeader;
        public string TopPanelSupportHeader;
        public string TopPanelQuitHeader;
        /// <summary>
        /// Loaded from w2_trustRestrictions_header and _content_1 and _2.
        /// </summary>
        public string TrustRestrictionsHeader;
        public string TrustRestrictionsContent1;
        public string TrustRestrictionsContent2;
        /// <summary>
        /// Loaded from w2_welcomeVideo_content and three w2_welcomeVideo_btn_ keys. The last of
        /// these ends in startW2 with exact case.
        /// </summary>
        public string WelcomeVideoContent;
        public string WelcomeVideoBtnRegister;
        public string WelcomeVideoBtnStartTrial;
        public string WelcomeVideoBtnStartW2;
        /// <summary>
        /// These texts have keys starting with cr_ rather than w2_. They are read from the same
        /// resource by the same switch, so a locale resource must include them too, or these fields
        /// stay null.
        /// </summary>
        public string CrTitleName;
        public string CrContentHeader;
        public string CrContentPlaceholder;
        public string CrContentError;
        public string CrSenderHeader;
        public string CrSenderPlaceholder;
        public string CrEmailHeader;
        public string CrEmailPlaceholder;
        public string CrEmailError;
        public string CrPrivacyInfoHeader;
        public string CrCrashTabHeader;
        public string CrLogsTabHeader;
        public string CrSystemInfoTabHeader;
        public string CrBtnSendReport;
        public string CrBtnSendReportProgress;
        public string CrBtnSendReportError;
        public string CrBtnCancel;
        /// <summary>
        /// These texts have keys starting with di_. DiTitleSuccessful is loaded from
        /// di_title_successfull. The two installation error fields come from keys spelled
        /// di_title_isntallation_error and di_content_isntallation_error. The resource must use
        /// those exact spellings for these fields to be filled.
        /// </summary>
        public string DiTitleName;
        public string DiTitleSuccessful;
        public string DiTitleProgress;
        public string DiTitleExtract;
        public string DiTitleUnknownError;
        public string DiTitleInstallationError;
        public string DiTitleDownloadingError;
        public string DiContentDownloadingError;
        public string DiContentInstallationError;
        public string DiBtnTryAgain;
        public string DiBtnSendReport;
        public string DiContentDefault;
        public string DiContentInstalled;
        public string DiContentCanceled;
        public string DiContentExtractFinished;
        public string DiContentExtractStarted;
        public string DiContentUnknownError;
        public string DiContentMsiInstallStarted;
        public string DiContentMsiInstallFinished;
        public string DiContentProgress;
        public string DiCancelConfirmation;
        public string DiRestartConfirmation;
        /// <summary>
        /// Loaded from w2_prefs_header_1 and w2_prefs_content_1 to _5.
        /// </summary>
        public string PrefsHeader1;
        public string PrefsContent1;
        public string PrefsContent2;
        public string PrefsContent3;
        public string PrefsContent4;
        public string PrefsContent5;
        /// <summary>
        /// The first four items of the drop-zone final series. They come from
        /// w2_dropZone_final_content_1 to _4, the same key family as items 5 to 7 declared near the
        /// top.
        /// </summary>
        public string DropZoneFinalContent1;
        public string DropZoneFinalContent2;
        public string DropZoneFinalContent3;
        public string DropZoneFinalContent4;
        /// <summary>
        /// The install-driver texts use keys identical to the field names, with no w2_ prefix. They
        /// run from InstallDriversWindowContent1 to 15, plus the two button keys.
        /// </summary>
        public string InstallDriversWindowContent1;
        public string InstallDriversWindowContent2;
        public string InstallDriversWindowContent3;
        public string InstallDriversWindowContent4;
        public string InstallDriversWindowContent5;
        public string InstallDriversWindowContent6;
        public string InstallDriversWindowContent7;
        public string InstallDriversWindowContent8;
        public string InstallDriversWindowContent9;
        public string InstallDriversWindowContent10;
        public string InstallDriversWindowContent11;
        public string InstallDriversWindowContent12;
        public string InstallDriversWindowContent13;
        public string InstallDriversWindowContent14;
        public string InstallDriversWindowContent15;
        public string InstallDriversGoAheadBtn;
        public string InstallDriversContactSupportBtn;

        /// <summary>
        /// Private, so the only instance is the one built by the static field initializer below.
        /// The locale must be read before loading, because the switch depends on it. Only one
        /// resource is loaded and nothing is merged: with "ja" selected, a key missing from the
        /// Japanese resource leaves its field null instead of falling back to the English text.
        /// </summary>
        Localizer() {
            ReadLocaleFromRegistry();
            // ToLower makes the match case-insensitive, so a registry value of "JA" or "Ja"
            // selects Japanese. The comparison is on the whole string, so a value such as "ja-JP"
            // or "jp" matches no case and falls through to the default.
            switch (locale.ToLower()) {
                // The resource name is built from this argument, so "en" looks up the resource
                // ending in en.xml.
                case "en":
                    LoadDictionary("en");
                    break;

                // The only non-English choice; its resource ends in ja.xml.
                case "ja":
                    LoadDictionary("ja");
                    break;

                // Any other code, for example "de", gets English. The en case above and this
                // default make the same call, so both paths end with identical fields.
                default:
                    LoadDictionary("en");
                    break;
            }
        }

        /// <summary>
        /// The runtime builds this once, when the class is first used and before Current returns.
        /// Registry errors are caught inside ReadLocaleFromRegistry. An exception from
        /// LoadDictionary, such as one caused by malformed XML in the resource, escapes the
        /// constructor; the runtime then wraps it in a TypeInitializationException, and every later
        /// use of the type throws again.
        /// </summary>
        static readonly Localizer instance = new Localizer();

        /// <summary>
        /// Every caller gets the same object, so all screens read the one language chosen at
        /// startup.
        /// </summary>
        public static Localizer Current {
            get { return instance; }
        }

        /// <summary>
        /// Sets locale from a registry value and falls back to "en" in every case where nothing
        /// usable was read. Errors raised inside the try block are logged and not rethrown. The
        /// method is public, but calling it after construction changes only the private field; the
        /// string fields are not reloaded, so the displayed language does not change.
        /// </summary>
        public void ReadLocaleFromRegistry() {
            try {
                // Opens the subkey under HKEY_LOCAL_MACHINE with writable set to false, so only
                // read access is requested. A null result is treated as "no setting" and selects
                // English at once, without touching the value.
                var registryKey = Common.WinInterop.Helpers.RegistryHelper.SafeOpenSubKey(Registry.LocalMachine, @"SOFTWARE\Dratedex\WALTR2", false);
                if (registryKey == null) {
                    locale = "en";
                    return;
                }

                // Reads the value named locale, passing null as the default. Convert.ToString
                // turns a null object into an empty string and turns a numeric value into its
                // text, so the check below sees an empty string, not null, when the value is
                // absent.
                locale = Convert.ToString(Common.WinInterop.Helpers.RegistryHelper.SafeGetValue(registryKey, "locale", null, RegistryValueOptions.None));
                // The key is closed before the empty check because it is not used after this
                // point.
                registryKey.Close();
                // An empty result means English. For example, a value stored as "" becomes "en"
                // here, not an empty code sent to the switch.
                if (string.IsNullOrEmpty(locale))
                    locale = "en";
            }
            catch (Exception ex) {
                // Logs only the exception message, with no stack trace, and then continues with
                // whatever locale holds.
                Logger.Log("Get locale settings failed : \n " + ex.Message + " \n");
                // Keeps a value already read before the failure. If the read had set locale to
                // "ja" and a later step threw, Japanese is still used. Otherwise the code falls
                // back to "en".
                if (string.IsNullOrEmpty(locale))
                    locale = "en";
            }
        }

        /// <summary>
        /// Loads one embedded XML resource and assigns fields from it. The parameter is the locale
        /// code, not a path: with "ja", the resource looked up is
        /// Common.Animations.Resources.ja.xml. The constructor calls this once.
        /// </summary>
        void LoadDictionary(string xmlFileName) {
            // GetExecutingAssembly returns the assembly that contains this code, so the XML
            // resources must be embedded in the same assembly as Localizer.
            var assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream matches names exactly, including case, so the resource
            // must be embedded under this full dotted name.
            var resourceName = "Common.Animations.Resources." + xmlFileName + ".xml";
            using (var stream = assembly.GetManifestResourceStream(resourceName)) {
                // A missing resource returns silently, without logging. Every field then stays
                // null, and the constructor still completes normally.
                if (stream == null)
                    return;
                // XmlTextReader streams the document node by node instead of building a whole
                // tree, and each element is handled as it is reached.
                using (var xmlReader = new XmlTextReader(stream)) {
                    // With XmlResolver set to null, the reader does not fetch external resources,
                    // such as a DTD or external entities that the document refers to.
                    xmlReader.XmlResolver = null;
                    // Read moves through every node, nested ones included, until the end. The root
                    // name and nesting do not matter; a string element is used wherever it
                    // appears.
                    while (xmlReader.Read()) {
                        // Only start tags and empty-element tags are Element nodes. End tags, text
                        // and comments are skipped, so any text inside a string element is never
                        // used as a value.
                        if (xmlReader.NodeType == XmlNodeType.Element) {
                            // The element name is compared case-insensitively, so String and
                            // STRING also count. The key comparison in the switch below is
                            // case-sensitive.
                            if (xmlReader.Name.ToLower() != "string")
                                continue;
                            // An element with no attributes carries no key and is ignored.
                            if (!xmlReader.HasAttributes)
                                continue;
                            // The key and value are taken by position, not by attribute name: the
                            // first attribute is the key and the second is the value. Given
                            // <string k="w2_update_btn" v="X"/>, the key is w2_update_btn and the
                            // value is X; swapping the attribute order makes the key X, which
                            // matches nothing. An element with only one attribute makes
                            // GetAttribute(1) throw, and nothing here catches it.
                            var key = xmlReader.GetAttribute(0);
                            var value = xmlReader.GetAttribute(1);
                            // Keys are matched exactly, with case. A key with no case is ignored
                            // without any message. If a key appears twice, the later element
                            // overwrites the earlier value.
                            switch (key) {
                                // This key spells dropzone with a lowercase z, while the
                                // final-content keys below use dropZone.
                                case "w2_dropzone_do_not_show_content":
                                    DropZoneDoNotShowContent = value;
                                    break;
                                case "w2_dropZone_final_content_1":
                                    DropZoneFinalContent1 = value;
                                    break;
                                case "w2_dropZone_final_content_2":
                                    DropZoneFinalContent2 = value;
                                    break;
                                case "w2_dropZone_final_content_3":
                                    DropZoneFinalContent3 = value;
                                    break;
                                case "w2_dropZone_final_content_4":
                                    DropZoneFinalContent4 = value;
                                    break;
                                case "w2_dropZone_final_content_5":
                                    DropZoneFinalContent5 = value;
                                    break;
                                case "w2_dropZone_final_content_6":
                                    DropZoneFinalContent6 = value;
                                    break;
                                case "w2_dropZone_final_content_7":
                                    DropZoneFinalContent7 = value;
                                    break;
                                // The prefs keys have no dropZone part, and their fields are
                                // declared near the end of the list.
                                case "w2_prefs_header_1":
                                    PrefsHeader1 = value;
                                    break;
                                case "w2_prefs_content_1":
                                    PrefsContent1 = value;
                                    break;
                                case "w2_prefs_content_2":
                                    PrefsContent2 = value;
                                    break;
                                case "w2_prefs_content_3":
                                    PrefsContent3 = value;
                                    break;
                                case "w2_prefs_content_4":
                                    PrefsContent4 = value;
                                    break;
                                case "w2_prefs_content_5":
                                    PrefsContent5 = value;
                                    break;
                                // These three keys use deviceControl_max_ rather than
                                // deviceControl_maximized_, and they fill fields separate from the
                                // DeviceControlMaximized ones.
                                case "w2_deviceControl_max_reconnect_content_1":
                                    DeviceControlMaxReconnectContent1 = value;
                                    break;
                                case "w2_deviceControl_max_reconnect_content_2":
                                    DeviceControlMaxReconnectContent2 = value;
                                    break;
                                case "w2_deviceControl_max_reconnect_content_3":
                                    DeviceControlMaxReconnectContent3 = value;
                                    break;
                                // The camel-case activationState keys fill the
                                // AboutActivationStateContent fields. The snake-case
                                // activation_status keys further down fill the
                                // AboutActivationStatus fields.
                                case "w2_about_activationState_content_1":
                                    AboutActivationStateContent1 = value;
                                    break;
                                case "w2_about_activationState_content_2":
                                    AboutActivationStateContent2 = value;
                                    break;
                                case "w2_dropzone_prefs_general_header_1":
                                    DropZonePrefsGeneralHeader1 = value;
                                    break;
                                case "w2_dropzone_prefs_general_header_2":
                                    DropZonePrefsGeneralHeader2 = value;
                                    break;
                                // Link keys. The values are stored as text without parsing.
                                case "w2_faq_link":
                                    FaqLink = value;
                                    break;
                                case "w2_privacy_link":
                                    PrivacyLink = value;
                                    break;
                                case "w2_support_link":
                                    SupportLink = value;
                                    break;
                                case "w2_dratedex_link":
                                    DratedexLink = value;
                                    break;
                                case "w2_store_link":
                                    StoreLink = value;
                                    break;
                                // The number at the end of each key selects the matching numbered
                                // field, with one case for each number from 1 to 11.
                                case "w2_activation_error_1":
                                    ActivationError1 = value;
                                    break;
                                case "w2_activation_error_2":
                                    ActivationError2 = value;
                                    break;
                                case "w2_activation_error_3":
                                    ActivationError3 = value;
                                    break;
                                case "w2_activation_error_4":
                                    ActivationError4 = value;
                                    break;
                                case "w2_activation_error_5":
                                    ActivationError5 = value;
                                    break;
                                case "w2_activation_error_6":
                                    ActivationError6 = value;
                                    break;
                                case "w2_activation_error_7":
                                    ActivationError7 = value;
                                    break;
                                case "w2_activation_error_8":
                                    ActivationError8 = value;
                                    break;
                                case "w2_activation_error_9":
                                    ActivationError9 = value;
                                    break;
                                case "w2_activation_error_10":
                                    ActivationError10 = value;
                                    break;
                                case "w2_activation_error_11":
                                    ActivationError11 = value;
                                    break;
                                // The subcode keys follow the same numbering, from 1 to 9.
                                case "w2_activation_error_subcode_1":
                                    ActivationErrorSubcode1 = value;
                                    break;
                                case "w2_activation_error_subcode_2":
                                    ActivationErrorSubcode2 = value;
                                    break;
                                case "w2_activation_error_subcode_3":
                                    ActivationErrorSubcode3 = value;
                                    break;
                                case "w2_activation_error_subcode_4":
                                    ActivationErrorSubcode4 = value;
                                    break;
                                case "w2_activation_error_subcode_5":
                                    ActivationErrorSubcode5 = value;
                                    break;
                                case "w2_activation_error_subcode_6":
                                    ActivationErrorSubcode6 = value;
                                    break;
                                case "w2_activation_error_subcode_7":
                                    ActivationErrorSubcode7 = value;
                                    break;
                                case "w2_activation_error_subcode_8":
                                    ActivationErrorSubcode8 = value;
                                    break;
                                case "w2_activation_error_subcode_9":
                                    ActivationErrorSubcode9 = value;
                                    break;
                                // Five button keys, each filling the field whose suffix matches
                                // the key's last word.
                                case "w2_activation_btn_wait":
                                    ActivationBtnWait = value;
                                    break;
                                case "w2_activation_btn_ok":
                                    ActivationBtnOk = value;
                                    break;
                                case "w2_activation_btn_register":
                                    ActivationBtnRegister = value;
                                    break;
                                case "w2_activation_btn_hint":
                                    ActivationBtnHint = value;
                                    break;
                                case "w2_activation_btn_buy":
                                    ActivationBtnBuy = value;
                                    break;
                                case "w2_activation_congratulations_content":
                                    ActivationCongratulationsContent = value;
                                    break;
                                case "w2_activation_title":
                                    ActivationTitle = value;
                                    break;
                                case "w2_activation_content_1":
                                    ActivationContent1 = value;
                                    break;
                                case "w2_activation_content_2":
                                    ActivationContent2 = value;
                                    break;
                                case "w2_trial_request_btn_request":
                                    TrialRequestBtnRequest = value;
                                    break;
                                case "w2_trial_request_btn_wait":
                                    TrialRequestBtnWait = value;
                                    break;
                                // Three numbered trial error keys.
                                case "w2_trial_error_1":
                                    TrialError1 = value;
                                    break;
                                case "w2_trial_error_2":
                                    TrialError2 = value;
                                    break;
                                case "w2_trial_error_3":
                                    TrialError3 = value;
                                    break;
                                case "w2_trial_timer_content":
                                    TrialTimerContent = value;
                                    break;
                                case "w2_trial_request_title":
                                    TrialRequestTitle = value;
                                    break;
                                case "w2_trial_request_success_content":
                                    TrialRequestSuccessContent = value;
                                    break;
                                case "w2_trial_request_content_1":
                                    TrialRequestContent1 = value;
                                    break;
                                case "w2_trial_request_content_2":
                                    TrialRequestContent2 = value;
                                    break;
                                // The keys from here that use the underscore spelling
                                // trial_expired fill the buy button, the title, and content 2 and
                                // 3.
                                case "w2_trial_expired_btn_buy":
                                    TrialExpiredBtnBuy = value;
                                    break;
                                case "w2_trial_expired_title":
                                    TrialExpiredTitle = value;
                                    break;
                                // Content 2 and 3 are also set by the w2_trialExpired_content_2
                                // and _3 cases below. When a resource has both spellings, document
                                // order decides the final value: if w2_trialExpired_content_2
                                // comes after w2_trial_expired_content_2, its value is kept.
                                case "w2_trial_expired_content_2":
                                    TrialExpiredContent2 = value;
                                    break;
                                case "w2_trial_expired_content_3":
                                    TrialExpiredContent3 = value;
                                    break;
                                // The camel-case trialExpired family starts here. Header, content
                                // 1 and the purchase, register and video keys exist only in this
                                // family.
                                case "w2_trialExpired_header":
                                    TrialExpiredHeader = value;
                                    break;
                                case "w2_trialExpired_content_1":
                                    TrialExpiredContent1 = value;
                                    break;
                                case "w2_trialExpired_content_2":
                                    TrialExpiredContent2 = value;
                                    break;
                                case "w2_trialExpired_content_3":
                                    TrialExpiredContent3 = value;
                                    break;
                                case "w2_trialExpired_btn_purchase":
                                    TrialExpiredBtnPurchase = value;
                                    break;
                                case "w2_trialExpired_btn_register":
                                    TrialExpiredBtnRegister = value;
                                    break;
                                case "w2_trialExpired_video_title":
                                    TrialExpiredVideoTitle = value;
                                    break;
                                case "w2_trialExpired_video_content":
                                    TrialExpiredVideoContent = value;
                                    break;
                                case "w2_trialExpired_video_btn_buy":
                                    TrialExpiredVideoBtnBuy = value;
                                    break;
                                case "w2_trialExpired_video_btn_register":
                                    TrialExpiredVideoBtnRegister = value;
                                    break;
                                // The snake-case activation_status keys, numbered 1 to 5.
                                case "w2_about_activation_status_1":
                                    AboutActivationStatus1 = value;
                                    break;
                                case "w2_about_activation_status_2":
                                    AboutActivationStatus2 = value;
                                    break;
                                case "w2_about_activation_status_3":
                                    AboutActivationStatus3 = value;
                                    break;
                                case "w2_about_activation_status_4":
                                    AboutActivationStatus4 = value;
                                    break;
                                case "w2_about_activation_status_5":
                                    AboutActivationStatus5 = value;
                                    break;
                                case "w2_about_header":
                                    AboutHeader = value;
                                    break;
                                case "w2_about_footer":
                                    AboutFooter = value;
                                    break;
                                // Update keys. The four error keys are numbered like the content
                                // keys.
                                case "w2_update_hint":
                                    UpdateHint = value;
                                    break;
                                case "w2_update_title":
                                    UpdateTitle = value;
                                    break;
                                case "w2_update_content_1":
                                    UpdateContent1 = value;
                                    break;
                                case "w2_update_content_2":
                                    UpdateContent2 = value;
                                    break;
                                case "w2_update_content_3":
                                    UpdateContent3 = value;
                                    break;
                                case "w2_update_content_4":
                                    UpdateContent4 = value;
                                    break;
                                case "w2_update_error_1":
                                    UpdateError1 = value;
                                    break;
                                case "w2_update_error_2":
                                    UpdateError2 = value;
                                    break;
                                case "w2_update_error_3":
                                    UpdateError3 = value;
                                    break;
                                case "w2_update_error_4":
                                    UpdateError4 = value;
                                    break;
                                case "w2_update_btn":
                                    UpdateBtn = value;
                                    break;
                                case "w2_update_btn_ok":
                                    UpdateBtnOk = value;
                                    break;
                                case "w2_update_btn_postpone":
                                    UpdateBtnPostpone = value;
                                    break;
                                case "w2_update_btn_cancel":
                                    UpdateBtnCancel = value;
                                    break;
                                // These three keys end in mixed-case suffixes that must match
                                // exactly.
                                case "w2_simplified_device_name_iPhone":
                                    SimplifiedDeviceNameIPhone = value;
                                    break;
                                case "w2_simplified_device_name_iPod":
                                    SimplifiedDeviceNameIPod = value;
                                    break;
                                case "w2_simplified_device_name_iPad":
                                    SimplifiedDeviceNameIPad = value;
                                    break;
                                case "w2_simplified_data_type_tracks":
                                    SimplifiedDataTypeTracks = value;
                                    break;
                                case "w2_simplified_data_type_videos":
                                    SimplifiedDataTypeVideos = value;
                                    break;
                                case "w2_simplified_data_type_ringtones":
                                    SimplifiedDataTypeRingtones = value;
                                    break;
                                case "w2_simplified_data_type_items":
                                    SimplifiedDataTypeItems = value;
                                    break;
                                // Unit keys come in short and full pairs, one case for each field.
                                case "w2_gb_short":
                                    GbShort = value;
                                    break;
                                case "w2_gb_full":
                                    GbFull = value;
                                    break;
                                case "w2_mb_short":
                                    MbShort = value;
                                    break;
                                case "w2_mb_full":
                                    MbFull = value;
                                    break;
                                case "w2_kb_short":
                                    KbShort = value;
                                    break;
                                case "w2_kb_full":
                                    KbFull = value;
                                    break;
                                case "w2_byte_short":
                                    ByteShort = value;
                                    break;
                                case "w2_byte_full":
                                    ByteFull = value;
                                    break;
                                // The zero-bytes pair is loaded separately from the byte pair
                                // above.
                                case "w2_zero_bytes_short":
                                    ZeroBytesShort = value;
                                    break;
                                case "w2_zero_bytes_full":
                                    ZeroBytesFull = value;
                                    break;
                                // This is the only minimized key; the rest of this block are
                                // maximized keys.
                                case "w2_deviceControl_minimized_analyzing":
                                    DeviceControlMinimizedAnalyzing = value;
                                    break;
                                case "w2_deviceControl_maximized_waiting":
                                    DeviceControlMaximizedWaiting = value;
                                    break;
                                case "w2_deviceControl_maximized_btn_done_close":
                                    DeviceControlMaximizedBtnDoneClose = value;
                                    break;
                                case "w2_deviceControl_maximized_analyzing":
                                    DeviceControlMaximizedAnalyzing = value;
                                    break;
                                case "w2_deviceControl_maximized_acr":
                                    DeviceControlMaximizedAcr = value;
                                    break;
                                case "w2_deviceControl_maximized_reconnect_header":
                                    DeviceControlMaximizedReconnectHeader = value;
                                    break;
                                case "w2_deviceControl_maximized_reconnect_content":
                                    DeviceControlMaximizedReconnectContent = value;
                                    break;
                                case "w2_deviceControl_maximized_uploading_btn_cancel":
                                    DeviceControlMaximizedUploadingBtnCancel = value;
                                    break;
                                case "w2_deviceControl_maximized_no_space_content":
                                    DeviceControlMaximizedNoSpaceContent = value;
                                    break;
                                // The first success-screen header key has no number and fills
                                // SuccessHeader1. The next two keys add 2 and 3 directly after
                                // header.
                                case "w2_deviceControl_maximized_successScreen_header":
                                    DeviceControlMaximizedSuccessHeader1 = value;
                                    break;
                                case "w2_deviceControl_maximized_successScreen_header2":
                                    DeviceControlMaximizedSuccessHeader2 = value;
                                    break;
                                case "w2_deviceControl_maximized_successScreen_header3":
                                    DeviceControlMaximizedSuccessHeader3 = value;
                                    break;
                                // The success-screen content keys use _1 to _4 with an underscore,
                                // unlike the header keys above.
                                case "w2_deviceControl_maximized_successScreen_content_1":
                                    DeviceControlMaximizedSuccessContent1 = value;
                                    break;
                                case "w2_deviceControl_maximized_successScreen_content_2":
                                    DeviceControlMaximizedSuccessContent2 = value;
                                    break;
                                case "w2_deviceControl_maximized_successScreen_content_3":
                                    DeviceControlMaximizedSuccessContent3 = value;
                                    break;
                                case "w2_deviceControl_maximized_successScreen_content_4":
                                    DeviceControlMaximizedSuccessContent4 = value;
                                    break;
                                // Popup keys: one header and five numbered contents.
                                case "w2_dropZone_preferences_popup_header":
                                    DropZonePreferencesPopupHeader = value;
                                    break;
                                case "w2_dropZone_preferences_popup_content_1":
                                    DropZonePreferencesPopupContent1 = value;
                                    break;
                                case "w2_dropZone_preferences_popup_content_2":
                                    DropZonePreferencesPopupContent2 = value;
                                    break;
                                case "w2_dropZone_preferences_popup_content_3":
                                    DropZonePreferencesPopupContent3 = value;
                                    break;
                                case "w2_dropZone_preferences_popup_content_4":
                                    DropZonePreferencesPopupContent4 = value;
                                    break;
                                case "w2_dropZone_preferences_popup_content_5":
                                    DropZonePreferencesPopupContent5 = value;
                                    break;
                                case "w2_dropZone_freeSpace_content":
                                    DropZoneFreeSpaceContent = value;
                                    break;
                                case "w2_dropZone_btn_selectFiles":
                                    DropZoneBtnSelectFiles = value;
                                    break;
                                case "w2_itunesRestrictions_header":
                                    ItunesRestrictionsHeader = value;
                                    break;
                                case "w2_itunesRestrictions_content_1":
                                    ItunesRestrictionsContent1 = value;
                                    break;
                                case "w2_itunesRestrictions_content_2":
                                    ItunesRestrictionsContent2 = value;
                                    break;
                                case "w2_itunesRestrictions_content_3":
                                    ItunesRestrictionsContent3 = value;
                                    break;
                                case "w2_itunesRestrictions_btn_continue":
                                    ItunesRestrictionsBtnContinue = value;
                                    break;
                                case "w2_itunesRestrictions_btn_close":
                                    ItunesRestrictionsBtnClose = value;
                                    break;
                                // The notActivated keys: header, two contents and two buttons.
                                case "w2_notActivated_header":
                                    NotActivatedHeader = value;
                                    break;
                                case "w2_notActivated_content_1":
                                    NotActivatedContent1 = value;
                                    break;
                                case "w2_notActivated_content_2":
                                    NotActivatedContent2 = value;
                                    break;
                                case "w2_notActivated_btn_purchase":
                                    NotActivatedBtnPurchase = value;
                                    break;
                                case "w2_notActivated_btn_register":
                                    NotActivatedBtnRegister = value;
                                    break;
                                case "w2_notConnected_header":
                                    NotConnectedHeader = value;
                                    break;
                                case "w2_notConnected_footer":
                                    NotConnectedFooter = value;
                                    break;
                                case "w2_notVerified_header":
                                    NotVerifiedHeader = value;
                                    break;
                                case "w2_notVerified_content_1":
                                    NotVerifiedContent1 = value;
                                    break;
                                case "w2_notVerified_content_2":
                                    NotVerifiedContent2 = value;
                                    break;
                                case "w2_notVerified_content_3":
                                    NotVerifiedContent3 = value;
                                    break;
                                case "w2_notVerified_footer":
                                    NotVerifiedFooter = value;
                                    break;
                                // Seven top panel header keys, each matching one field.
                                case "w2_topPanel_about_header":
                                    TopPanelAboutHeader = value;
                                    break;
                                case "w2_topPanel_register_header":
                                    TopPanelRegisterHeader = value;
                                    break;
                                case "w2_topPanel_trial_request_header":
                                    TopPanelTrialRequestHeader = value;
                                    break;
                                case "w2_topPanel_check_update_header":
                                    TopPanelCheckUpdateHeader = value;
                                    break;
                                case "w2_topPanel_faq_header":
                                    TopPanelFaqHeader = value;
                                    break;
                                case "w2_topPanel_support_header":
                                    TopPanelSupportHeader = value;
                                    break;
                                case "w2_topPanel_quit_header":
                                    TopPanelQuitHeader = value;
                                    break;
                                case "w2_trustRestrictions_header":
                                    TrustRestrictionsHeader = value;
                                    break;
                                case "w2_trustRestrictions_content_1":
                                    TrustRestrictionsContent1 = value;
                                    break;
                                case "w2_trustRestrictions_content_2":
                                    TrustRestrictionsContent2 = value;
                                    break;
                                // Welcome screen keys. The last one ends in startW2 with exact
                                // case.
                                case "w2_welcomeVideo_content":
                                    WelcomeVideoContent = value;
                                    break;
                                case "w2_welcomeVideo_btn_register":
                                    WelcomeVideoBtnRegister = value;
                                    break;
                                case "w2_welcomeVideo_btn_start_trial":
                                    WelcomeVideoBtnStartTrial = value;
                                    break;
                                case "w2_welcomeVideo_btn_startW2":
                                    WelcomeVideoBtnStartW2 = value;
                                    break;
                                // The keys from here use the cr_ prefix instead of w2_, but they
                                // are in the same resource and go through the same switch.
                                case "cr_title_name":
                                    CrTitleName = value;
                                    break;
                                case "cr_content_header":
                                    CrContentHeader = value;
                                    break;
                                case "cr_content_placeholder":
                                    CrContentPlaceholder = value;
                                    break;
                                case "cr_content_error":
                                    CrContentError = value;
                                    break;
                                case "cr_sender_header":
                                    CrSenderHeader = value;
                                    break;
                                case "cr_sender_placeholder":
                                    CrSenderPlaceholder = value;
                                    break;
                                case "cr_email_header":
                                    CrEmailHeader = value;
                                    break;
                                case "cr_email_placeholder":
                                    CrEmailPlaceholder = value;
                                    break;
                                case "cr_email_error":
                                    CrEmailError = value;
                                    break;
                                case "cr_privacy_info_header":
                                    CrPrivacyInfoHeader = value;
                                    break;
                                case "cr_crash_tab_header":
                                    CrCrashTabHeader = value;
                                    break;
                                case "cr_logs_tab_header":
                                    CrLogsTabHeader = value;
                                    break;
                                case "cr_system_info_tab_header":
                                    CrSystemInfoTabHeader = value;
                                    break;
                                case "cr_btn_send_report":
                                    CrBtnSendReport = value;
                                    break;
                                case "cr_btn_send_report_progress":
                                    CrBtnSendReportProgress = value;
                                    break;
                                case "cr_btn_send_report_error":
                                    CrBtnSendReportError = value;
                                    break;
                                case "cr_btn_cancel":
                                    CrBtnCancel = value;
                                    break;
                                // The keys from here use the di_ prefix.
                                case "di_title_name":
                                    DiTitleName = value;
                                    break;
                                // The key spelled successfull, with a double l, fills
                                // DiTitleSuccessful.
                                case "di_title_successfull":
                                    DiTitleSuccessful = value;
                                    break;
                                case "di_title_progress":
                                    DiTitleProgress = value;
                                    break;
                                case "di_title_extract":
                                    DiTitleExtract = value;
                                    break;
                                case "di_title_unknown_error":
                                    DiTitleUnknownError = value;
                                    break;
                                // The key spelled isntallation fills DiTitleInstallationError. The
                                // content key below uses the same spelling.
                                case "di_title_isntallation_error":
                                    DiTitleInstallationError = value;
                                    break;
                                case "di_title_downloading_error":
                                    DiTitleDownloadingError = value;
                                    break;
                                case "di_content_isntallation_error":
                                    DiContentInstallationError = value;
                                    break;
                                case "di_content_downloading_error":
                                    DiContentDownloadingError = value;
                                    break;
                                case "di_btn_try_again":
                                    DiBtnTryAgain = value;
                                    break;
                                case "di_btn_send_report":
                                    DiBtnSendReport = value;
                                    break;
                                case "di_content_default":
                                    DiContentDefault = value;
                                    break;
                                case "di_content_installed":
                                    DiContentInstalled = value;
                                    break;
                                case "di_content_canceled":
                                    DiContentCanceled = value;
                                    break;
                                case "di_content_extract_finished":
                                    DiContentExtractFinished = value;
                                    break;
                                case "di_content_extract_started":
                                    DiContentExtractStarted = value;
                                    break;
                                case "di_content_unknown_error":
                                    DiContentUnknownError = value;
                                    break;
                                case "di_content_msi_install_started":
                                    DiContentMsiInstallStarted = value;
                                    break;
                                case "di_content_msi_install_finished":
                                    DiContentMsiInstallFinished = value;
                                    break;
                                case "di_content_progress":
                                    DiContentProgress = value;
                                    break;
                                case "di_cancel_confirmation":
                                    DiCancelConfirmation = value;
                                    break;
                                case "di_restart_confirmation":
                                    DiRestartConfirmation = value;
                                    break;
                                // The install-driver keys are identical to the field names and
                                // have no prefix.
                                case "InstallDriversWindowContent1":
                                    InstallDriversWindowContent1 = value;
                                    break;
                                case "InstallDriversWindowContent2":
                                    InstallDriversWindowContent2 = value;
                                    break;
                                case "InstallDriversWindowContent3":
                                    InstallDriversWindowContent3 = value;
                                    break;
                                case "InstallDriversWindowContent4":
                                    InstallDriversWindowContent4 = value;
                                    break;
                                case "InstallDriversWindowContent5":
                                    InstallDriversWindowContent5 = value;
                                    break;
                                case "InstallDriversWindowContent6":
                                    InstallDriversWindowContent6 = value;
                                    break;
                                case "InstallDriversWindowContent7":
                                    InstallDriversWindowContent7 = value;
                                    break;
                                case "InstallDriversWindowContent8":
                                    InstallDriversWindowContent8 = value;
                                    break;
                                case "InstallDriversWindowContent9":
                                    InstallDriversWindowContent9 = value;
                                    break;
                                case "InstallDriversWindowContent10":
                                    InstallDriversWindowContent10 = value;
                                    break;
                                case "InstallDriversWindowContent11":
                                    InstallDriversWindowContent11 = value;
                                    break;
                                case "InstallDriversWindowContent12":
                                    InstallDriversWindowContent12 = value;
                                    break;
                                case "InstallDriversWindowContent13":
                                    InstallDriversWindowContent13 = value;
                                    break;
                                case "InstallDriversWindowContent14":
                                    InstallDriversWindowContent14 = value;
                                    break;
                                case "InstallDriversWindowContent15":
                                    InstallDriversWindowContent15 = value;
                                    break;
                                // These two button keys appear in the opposite order to their
                                // field declarations. The order of cases has no effect on which
                                // key matches.
                                case "InstallDriversContactSupportBtn":
                                    InstallDriversContactSupportBtn = value;
                                    break;
                                case "InstallDriversGoAheadBtn":
                                    InstallDriversGoAheadBtn = value;
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
