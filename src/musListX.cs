/*
 * Keeps a table of song rows, each with nine string columns, and picks its first source at
 * startup: the rows written into LoadBuiltInList, or an encrypted file saved under the persistent
 * data path. Start compares the built-in version with the version kept in PlayerPrefs, loads one
 * source and then makes sure the CheckServer coroutine runs. CheckServer asks the server for its
 * version number and, when that is higher than both local versions, downloads and saves the file
 * and parses it through LoadSavedList. LoadSavedList falls back to the built-in rows whenever the
 * saved file cannot be read as the expected XML. Other scripts poll IsListLoaded and IsCheckDone
 * and read rows through GetRowCount and GetCell, while msl, savedVersion, lastCheckMinute and the
 * two flags are shared by all these coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

/// <summary>
/// Holds the song table used by the rest of the app. It starts with the built-in rows or a list
/// saved earlier, then may replace them with a newer list from the server. Each row has nine string
/// columns filled in the same order by LoadBuiltInList and by the XML parser.
/// </summary>
public class musListX : MonoBehaviour
{
    /// <summary>
    /// The song table, rows by nine columns. It is null until LoadBuiltInList or LoadSavedList fills it.
    /// </summary>
    private string[,] msl;
    /// <summary>
    /// Version number given to the built-in rows. A saved file is used at startup only when its
    /// recorded version is strictly higher, and a server version must also be strictly higher. With
    /// 80 here, a saved version of 80 still uses the built-in rows, and a server reply of 80
    /// downloads nothing.
    /// </summary>
    private int builtInVersion = 80;
    /// <summary>
    /// Version of the saved file as recorded in PlayerPrefs, or 0 after any reset.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts at 0 and only
    /// builtInVersion limits the server comparison.
    /// </summary>
    private int savedVersion;
    /// <summary>
    /// Minute of the hour (0 to 59) of the last server request, mirrored in PlayerPrefs so it
    /// survives restarts. A missing key reads as 0, so on a first run whose clock minute is 0 the
    /// request is skipped unless the second condition in CheckServer holds.
    /// </summary>
    private int lastCheckMinute;
    /// <summary>
    /// Set by LoadBuiltInList and by a full parse and never cleared, so once true it stays true
    /// while a later download is being parsed or replaced.
    /// </summary>
    private bool listLoaded;
    /// <summary>
    /// Set on every path where the server check ends: failure, nothing newer, skipped, or a parsed
    /// download.
    /// </summary>
    private bool checkDone;
    /// <summary>
    /// Base address for both server requests; the version path and the list path are appended to it
    /// in CheckServer. As a field initializer it is looked up when the component is constructed,
    /// before Start runs.
    /// </summary>
    private string mssite = ResourceBootstrap.LookupString(15305);

    /// <summary>
    /// Set to true only when a downloaded list has been parsed into msl. A startup load of the
    /// saved file or of the built-in rows leaves it unchanged.
    /// </summary>
    public bool atualizado;

    /// <summary>
    /// Chooses the first source of msl from the two version numbers and whether the saved file
    /// exists. Every branch leads to a CheckServer run, either started here or started by
    /// LoadSavedList once it has finished.
    /// </summary>
    private void Start()
    {
        // Must be read before the comparison below, and CheckServer later compares server versions
        // against this same field.
        savedVersion = PlayerPrefs.GetInt(ResourceBootstrap.LookupString(4286));
        lastCheckMinute = PlayerPrefs.GetInt(ResourceBootstrap.LookupString(4260));

        // Example: a saved version of 85 against the built-in 80 takes this branch and tries the
        // file, while a saved version of 80 or 0 goes straight to the built-in rows.
        if (builtInVersion < savedVersion)
        {
            // The file name is the Md5Sum of a looked-up string, built the same way in CheckServer
            // and LoadSavedList.
            string fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(4243));
            if (FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + fileName + ResourceBootstrap.LookupString(15291)))
            {
                // Loading the saved file comes first. LoadSavedList(true) starts the server check itself
                // once parsing succeeds, or falls back if it does not.
                StartCoroutine(LoadSavedList(true));
            }
            else
            {
                // The recorded version points to a file that is gone, so it is cleared both in
                // PlayerPrefs and in memory. Otherwise CheckServer would pass over any server
                // version not above the stale number, for example 84 against a recorded 85.
                PlayerPrefs.SetInt(ResourceBootstrap.LookupString(4286), 0);
                savedVersion = 0;
                LoadBuiltInList();
                StartCoroutine(CheckServer());
            }
        }
        else
        {
            // Here savedVersion is at most builtInVersion, so a download needs a server version
            // above 80.
            LoadBuiltInList();
            StartCoroutine(CheckServer());
        }
    }

    /// <summary>
    /// Starts another CheckServer run on demand. The same minute test applies, and checkDone is not
    /// cleared first, so IsCheckDone may already be true while this run is still waiting on the
    /// server.
    /// </summary>
    public void RefreshList()
    {
        StartCoroutine(CheckServer());
    }

    /// <summary>
    /// Coroutine that fetches the server's version text and downloads the list when that number
    /// beats both local versions. It saves the raw bytes and hands parsing to LoadSavedList(false).
    /// Every exit that does not start LoadSavedList sets checkDone; on the download path
    /// LoadSavedList sets it instead.
    /// </summary>
    IEnumerator CheckServer()
    {
        // DateTime.Now.Minute is only the minute of the hour in local time. A request at 10:15
        // stores 15, and a call at 11:15 compares equal to it and is skipped.
        int minute = System.DateTime.Now.Minute;

        // The request runs when the minute differs from the stored one, or, whatever the minute,
        // when the name of Application.internetReachability equals the looked-up string.
        if (lastCheckMinute != minute || Application.internetReachability.ToString() == ResourceBootstrap.LookupString(10447))
        {

            WWW wwwVersion;
            // The minute is stored before the request starts, so a retry in the same minute is
            // throttled even if this request fails. This also limits the loop where a failed parse
            // in LoadSavedList(false) falls back and starts CheckServer again: the second pass sees the same
            // minute, skips the request and sets checkDone.
            PlayerPrefs.SetInt(ResourceBootstrap.LookupString(4260), minute);
            lastCheckMinute = minute;
            // The WWW request is polled once per frame through isDone. The loop adds no timeout,
            // so the coroutine waits as long as the request stays open.
            wwwVersion = new WWW(mssite + ResourceBootstrap.LookupString(2194));
            while (!wwwVersion.isDone)
                yield return null;

            // A transport error ends the check with nothing changed: the current msl and both
            // versions stay as they were.
            if (!string.IsNullOrEmpty(wwwVersion.error))
            {
                checkDone = true;
                yield break;
            }

            int num;
            // The return value of TryParse is ignored. A reply that is not a plain integer, such
            // as empty text, leaves num at 0, so it fails the next test against builtInVersion 80.
            int.TryParse(wwwVersion.text, out num);

            // Both tests are needed because savedVersion may be below builtInVersion after a
            // reset. Example: with built-in 80 and saved 85, a server reply of 90 downloads, while
            // 85 or 82 does not.
            if (num > builtInVersion && num > savedVersion)
            {
                WWW downloadMusList;
                // The list request is made only after the version test passes, so when nothing is
                // newer only the version request goes out.
                downloadMusList = new WWW(mssite + ResourceBootstrap.LookupString(2275));
                while (!downloadMusList.isDone)
                    yield return null;

                if (!string.IsNullOrEmpty(downloadMusList.error))
                {
                    checkDone = true;
                    yield break;
                }


                string oFile = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(4243));
                // The path is built from the same looked-up pieces in Start and LoadSavedList. All
                // three must match, or the file written here is not found on the next load.
                string oFileSalvoByte = Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + oFile + ResourceBootstrap.LookupString(15291);

                // The downloaded bytes are stored exactly as received, still encrypted. LoadSavedList
                // decrypts them on every load, so this file and the built-in table are the only
                // two sources of the list.
                FileHelper.WriteAllBytes(oFileSalvoByte, downloadMusList.bytes);


                // This key is written as 1 after every saved download and is neither read nor
                // cleared in this class.
                PlayerPrefs.SetInt("musListAtu", 1);
                // The new version is stored before parsing. If the app stops before LoadSavedList
                // finishes, the next Start sees, for example, 90 above 80 and tries this file
                // first.
                PlayerPrefs.SetInt(ResourceBootstrap.LookupString(4286), num);

                savedVersion = num;
                // The file is parsed after it is saved and the version is recorded. If parsing
                // fails, LoadSavedList resets the saved version to 0 and restores the built-in table, so a
                // bad download is not kept as current.
                StartCoroutine(LoadSavedList(false));
            }
            else
            {
                checkDone = true;
            }
        }
        else
        {
            checkDone = true;
        }
    }

    /// <summary>
    /// Reads the saved file, decrypts it with the looked-up key, checks it and parses the children
    /// of its root into msl. atStartup only selects what happens after a good parse. Any failure
    /// resets the saved version, loads the built-in rows and starts CheckServer.
    /// </summary>
    IEnumerator LoadSavedList(bool atStartup)
    {
        // aux is the success flag for the whole method. It becomes 1 when the root test passes,
        // drops back to 0 if a row fails to parse, and is tested once at the end.
        int aux = 0;
        string xmlText = string.Empty;
        XmlDocument xmlDoc = new XmlDocument();

        string oFile = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(4243));

        // The file is tested again here, not only in Start, because this method is also reached
        // after a download. If the file is missing, aux stays 0 and the fallback below runs.
        if (FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + oFile + ResourceBootstrap.LookupString(15291)))
        {
            // The file is read through a WWW request made from the looked-up prefix plus the full
            // path, so its contents are available as text once the polling loop ends.
            WWW wwwLocal = new WWW(ResourceBootstrap.LookupString(15274) + Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + oFile + ResourceBootstrap.LookupString(15291));
            while (!wwwLocal.isDone)
                yield return null;
            xmlText = wwwLocal.text;
            string decrypted = string.Empty;
            string key = ResourceBootstrap.LookupString(15251);

            ContentDecryptor decryptor = new ContentDecryptor();
            // Decrypt writes its result to decrypted, and that string, not xmlText, is what the
            // marker test and LoadXml receive.
            decryptor.Decrypt(xmlText, key, out decrypted);
            // Both marker strings must appear in the decrypted text before it goes to LoadXml.
            // Output from a wrong key or a damaged file usually lacks them and goes to the
            // built-in fallback. Text that has the markers but is still malformed XML goes there
            // too.
            if (decrypted.Contains(ResourceBootstrap.LookupString(2102)) && decrypted.Contains(ResourceBootstrap.LookupString(2080)))
            {
                bool parsed = true;
                try
                {
                    // A parse failure is recorded in parsed instead of leaving the method, so it
                    // reaches the same fallback as the other failures.
                    xmlDoc.LoadXml(decrypted);
                }
                catch (XmlException)
                {
                    parsed = false;
                }
                // LastChild is read even after a failed parse, but the test below checks parsed
                // first, so its name is examined only for a document that loaded.
                XmlNode LastTagNode = xmlDoc.LastChild;

                // Only a root element with the expected name is accepted. Text that is not XML, or
                // any other last child, counts as a failed load, the same as a missing file.
                if (!parsed || LastTagNode.Name != ResourceBootstrap.LookupString(15238))
                {
                    aux = 0;
                }
                else
                {
                    aux = 1;
                }

                if (aux == 1)
                {
                    try
                    {
                        // The parsed table takes its row count from the file and keeps the same
                        // nine columns as LoadBuiltInList, so GetCell indices mean the same in both
                        // sources. It replaces the built-in table at this point. A required
                        // attribute missing on any child throws partway through the loop, and the
                        // partly filled table is replaced by the built-in one below.
                        msl = new string[LastTagNode.ChildNodes.Count, 9];

                        // Each child of the root becomes one row in document order, so GetCell row
                        // i is the i-th child. Children must be elements: a comment node has null
                        // Attributes, and the first lookup on it throws the NullReferenceException
                        // caught below.
                        for (int i = 0; i < LastTagNode.ChildNodes.Count; i++)
                        {
                            msl[i, 0] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(12905)].Value;

                            msl[i, 1] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(13709)].Value;

                            // Column 2 is never read from the file. It is set to "0", as in every
                            // built-in row.
                            msl[i, 2] = "0";

                            msl[i, 3] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(2088)].Value;

                            // Column 4 is optional. When the attribute is absent the cell keeps
                            // the array default of null, where the built-in rows hold an empty
                            // string, so readers of GetCell should handle both.
                            if (LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(5330)] != null)
                                msl[i, 4] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(5330)].Value;

                            msl[i, 5] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(2094)].Value;

                            msl[i, 6] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(13405)].Value;

                            msl[i, 7] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(2092)].Value;

                            // Column 8 is optional in the same way. An absent attribute leaves
                            // null where the built-in rows hold "0".
                            if (LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(2067)] != null)
                                msl[i, 8] = LastTagNode.ChildNodes.Item(i).Attributes[ResourceBootstrap.LookupString(2067)].Value;
                        }

                        // Reached only when every child produced a row, because a missing required
                        // attribute throws before this line.
                        listLoaded = true;

                        // atStartup is true only for the startup load of the saved file, which still
                        // has to ask the server for something newer. When atStartup is false the load
                        // came from a fresh download, so the check is complete.
                        if (atStartup)
                        {
                            StartCoroutine(CheckServer());
                        }
                        else
                        {
                            checkDone = true;
                            atualizado = true;
                        }
                    }
                    catch (System.NullReferenceException)
                    {
                        // msl now holds a partly filled table, and the fallback at the end
                        // overwrites it. No yield comes between the allocation and that fallback,
                        // so other scripts on the main thread never read the partial rows.
                        aux = 0;
                    }

                }

            }
            else
            {
                // Without both markers the decrypted text is never handed to the XML parser.
                aux = 0;
            }
        }

        // aux stays 0 when the file is missing, its markers are absent, it is not XML, its root name
        // is wrong or a row lacks a required attribute.
        // The saved version is reset to 0 so the next server test compares only against the
        // built-in version. The built-in table is then loaded and the server is checked again.
        if (aux == 0)
        {
            PlayerPrefs.SetInt(ResourceBootstrap.LookupString(4286), 0);
            savedVersion = 0;
            LoadBuiltInList();
            StartCoroutine(CheckServer());
        }
    }

    /// <summary>
    /// Returns the cell as stored, without conversion or bounds checks. msl is null until a load
    /// finishes and the row count depends on the source, so callers should wait for IsListLoaded,
    /// keep row below GetRowCount and column between 0 and 8, and expect null in column 4 or 8 for
    /// a parsed list.
    /// </summary>
    public string GetCell(int row, int column)
    {
        return msl[row, column];
    }

    public int GetRowCount()
    {
        // Row count of the current table: 84 after LoadBuiltInList, or the root's child count
        // after a parse. It throws a NullReferenceException while msl is still null.
        return msl.GetLength(0);
    }

    /// <summary>
    /// True only after LoadBuiltInList or a successful parse has filled msl.
    /// </summary>
    public bool IsListLoaded()
    {
        return listLoaded;
    }

    /// <summary>
    /// True once the server check has ended, whether it failed, found nothing newer, was skipped or
    /// loaded a download.
    /// </summary>
    public bool IsCheckDone()
    {
        return checkDone;
    }

    /// <summary>
    /// Fills msl with 84 fixed rows of nine columns, taking most cells from the string lookup and
    /// writing the rest as literals. It replaces any earlier table as a whole and is called from
    /// Start and from the failure path of LoadSavedList.
    /// </summary>
    private void LoadBuiltInList()
    {
        // This first dimension sets GetRowCount's result. A row added below needs it raised, or
        // its index throws IndexOutOfRangeException.
        msl = new string[84, 9];

        msl[0, 0] = ResourceBootstrap.LookupString(4248);
        msl[0, 1] = ResourceBootstrap.LookupString(4229);
        // Column 2 is "0" in every built-in row, matching the value the XML parser writes.
        msl[0, 2] = "0";
        msl[0, 3] = "0";
        // Column 4 is an empty string in most rows; only twelve rows, the first being row 39, set
        // it from the lookup.
        msl[0, 4] = string.Empty;
        msl[0, 5] = "1";
        msl[0, 6] = "0";
        msl[0, 7] = "0";
        // Column 8 is "0" in every built-in row except row 81.
        msl[0, 8] = "0";

        msl[1, 0] = ResourceBootstrap.LookupString(4338);
        msl[1, 1] = ResourceBootstrap.LookupString(4229);
        msl[1, 2] = "0";
        msl[1, 3] = "0";
        msl[1, 4] = string.Empty;
        msl[1, 5] = ResourceBootstrap.LookupString(4351);
        msl[1, 6] = ResourceBootstrap.LookupString(4322);
        msl[1, 7] = "0";
        msl[1, 8] = "0";

        msl[2, 0] = ResourceBootstrap.LookupString(4321);
        msl[2, 1] = ResourceBootstrap.LookupString(4305);
        msl[2, 2] = "0";
        msl[2, 3] = "0";
        msl[2, 4] = string.Empty;
        msl[2, 5] = ResourceBootstrap.LookupString(4319);
        msl[2, 6] = ResourceBootstrap.LookupString(4290);
        msl[2, 7] = "0";
        msl[2, 8] = "0";

        msl[3, 0] = ResourceBootstrap.LookupString(4288);
        msl[3, 1] = ResourceBootstrap.LookupString(4149);
        msl[3, 2] = "0";
        msl[3, 3] = "0";
        msl[3, 4] = string.Empty;
        msl[3, 5] = "10";
        msl[3, 6] = ResourceBootstrap.LookupString(4159);
        msl[3, 7] = "0";
        msl[3, 8] = "0";

        msl[4, 0] = ResourceBootstrap.LookupString(4157);
        msl[4, 1] = ResourceBootstrap.LookupString(4143);
        msl[4, 2] = "0";
        // Column 3 takes several forms across rows: "0", "1", "10" or a looked-up value, so
        // readers cannot assume one literal form.
        msl[4, 3] = "1";
        msl[4, 4] = string.Empty;
        msl[4, 5] = ResourceBootstrap.LookupString(4123);
        msl[4, 6] = ResourceBootstrap.LookupString(9917);
        msl[4, 7] = "1";
        msl[4, 8] = "0";

        msl[5, 0] = ResourceBootstrap.LookupString(4126);
        // Rows may share a looked-up value in the same column; column 1 here uses the same key as
        // rows 0 and 1.
        msl[5, 1] = ResourceBootstrap.LookupString(4229);
        msl[5, 2] = "0";
        msl[5, 3] = ResourceBootstrap.LookupString(4105);
        msl[5, 4] = string.Empty;
        msl[5, 5] = ResourceBootstrap.LookupString(9917);
        msl[5, 6] = "0";
        msl[5, 7] = "1";
        msl[5, 8] = "0";

        msl[6, 0] = ResourceBootstrap.LookupString(4111);
        msl[6, 1] = ResourceBootstrap.LookupString(4217);
        msl[6, 2] = "0";
        msl[6, 3] = ResourceBootstrap.LookupString(4159);
        msl[6, 4] = string.Empty;
        msl[6, 5] = ResourceBootstrap.LookupString(4195);
        msl[6, 6] = "0";
        msl[6, 7] = ResourceBootstrap.LookupString(9917);
        msl[6, 8] = "0";

        msl[7, 0] = ResourceBootstrap.LookupString(4196);
        msl[7, 1] = ResourceBootstrap.LookupString(4183);
        msl[7, 2] = "0";
        msl[7, 3] = ResourceBootstrap.LookupString(4159);
        msl[7, 4] = string.Empty;
        msl[7, 5] = ResourceBootstrap.LookupString(4162);
        msl[7, 6] = ResourceBootstrap.LookupString(4161);
        msl[7, 7] = "1";
        msl[7, 8] = "0";

        msl[8, 0] = ResourceBootstrap.LookupString(4164);
        msl[8, 1] = ResourceBootstrap.LookupString(5049);
        msl[8, 2] = "0";
        msl[8, 3] = ResourceBootstrap.LookupString(4159);
        msl[8, 4] = string.Empty;
        msl[8, 5] = ResourceBootstrap.LookupString(5031);
        msl[8, 6] = "0";
        msl[8, 7] = "1";
        msl[8, 8] = "0";

        msl[9, 0] = ResourceBootstrap.LookupString(5034);
        msl[9, 1] = ResourceBootstrap.LookupString(4229);
        msl[9, 2] = "0";
        msl[9, 3] = ResourceBootstrap.LookupString(4159);
        msl[9, 4] = string.Empty;
        msl[9, 5] = ResourceBootstrap.LookupString(5015);
        msl[9, 6] = ResourceBootstrap.LookupString(9917);
        msl[9, 7] = "1";
        msl[9, 8] = "0";

        msl[10, 0] = ResourceBootstrap.LookupString(5018);
        msl[10, 1] = ResourceBootstrap.LookupString(5006);
        msl[10, 2] = "0";
        msl[10, 3] = "10";
        msl[10, 4] = string.Empty;
        msl[10, 5] = ResourceBootstrap.LookupString(5112);
        msl[10, 6] = "0";
        msl[10, 7] = ResourceBootstrap.LookupString(9917);
        msl[10, 8] = "0";

        msl[11, 0] = ResourceBootstrap.LookupString(5117);
        msl[11, 1] = ResourceBootstrap.LookupString(5099);
        msl[11, 2] = "0";
        msl[11, 3] = "10";
        msl[11, 4] = string.Empty;
        msl[11, 5] = ResourceBootstrap.LookupString(5072);
        msl[11, 6] = ResourceBootstrap.LookupString(4105);
        msl[11, 7] = "1";
        msl[11, 8] = "0";

        msl[12, 0] = ResourceBootstrap.LookupString(5079);
        msl[12, 1] = ResourceBootstrap.LookupString(5063);
        msl[12, 2] = "0";
        msl[12, 3] = "10";
        msl[12, 4] = string.Empty;
        msl[12, 5] = ResourceBootstrap.LookupString(5065);
        msl[12, 6] = "1";
        msl[12, 7] = "1";
        msl[12, 8] = "0";

        msl[13, 0] = ResourceBootstrap.LookupString(5068);
        msl[13, 1] = ResourceBootstrap.LookupString(4921);
        msl[13, 2] = "0";
        msl[13, 3] = "10";
        msl[13, 4] = string.Empty;
        msl[13, 5] = ResourceBootstrap.LookupString(4896);
        msl[13, 6] = "0";
        msl[13, 7] = "1";
        msl[13, 8] = "0";

        msl[14, 0] = ResourceBootstrap.LookupString(4903);
        msl[14, 1] = ResourceBootstrap.LookupString(4881);
        msl[14, 2] = "0";
        msl[14, 3] = "10";
        msl[14, 4] = string.Empty;
        msl[14, 5] = ResourceBootstrap.LookupString(4895);
        msl[14, 6] = "1";
        msl[14, 7] = ResourceBootstrap.LookupString(9917);
        msl[14, 8] = "0";

        msl[15, 0] = ResourceBootstrap.LookupString(4864);
        msl[15, 1] = ResourceBootstrap.LookupString(4981);
        msl[15, 2] = "0";
        msl[15, 3] = "10";
        msl[15, 4] = string.Empty;
        msl[15, 5] = ResourceBootstrap.LookupString(4966);
        msl[15, 6] = "1";
        msl[15, 7] = "1";
        msl[15, 8] = "0";

        msl[16, 0] = ResourceBootstrap.LookupString(4965);
        msl[16, 1] = ResourceBootstrap.LookupString(4149);
        msl[16, 2] = "0";
        msl[16, 3] = "10";
        msl[16, 4] = string.Empty;
        msl[16, 5] = ResourceBootstrap.LookupString(4952);
        msl[16, 6] = "1";
        msl[16, 7] = "1";
        msl[16, 8] = "0";

        msl[17, 0] = ResourceBootstrap.LookupString(4959);
        msl[17, 1] = ResourceBootstrap.LookupString(4305);
        msl[17, 2] = "0";
        msl[17, 3] = "10";
        msl[17, 4] = string.Empty;
        msl[17, 5] = ResourceBootstrap.LookupString(4943);
        msl[17, 6] = ResourceBootstrap.LookupString(9917);
        msl[17, 7] = "1";
        msl[17, 8] = "0";

        msl[18, 0] = ResourceBootstrap.LookupString(4786);
        msl[18, 1] = ResourceBootstrap.LookupString(4798);
        msl[18, 2] = "0";
        msl[18, 3] = "10";
        msl[18, 4] = string.Empty;
        msl[18, 5] = ResourceBootstrap.LookupString(4752);
        msl[18, 6] = ResourceBootstrap.LookupString(4161);
        msl[18, 7] = ResourceBootstrap.LookupString(9917);
        msl[18, 8] = "0";

        msl[19, 0] = ResourceBootstrap.LookupString(4757);
        msl[19, 1] = ResourceBootstrap.LookupString(4229);
        msl[19, 2] = "0";
        msl[19, 3] = "10";
        msl[19, 4] = string.Empty;
        msl[19, 5] = ResourceBootstrap.LookupString(4738);
        msl[19, 6] = "1";
        msl[19, 7] = "1";
        msl[19, 8] = "0";

        msl[20, 0] = ResourceBootstrap.LookupString(4737);
        msl[20, 1] = ResourceBootstrap.LookupString(4183);
        msl[20, 2] = "0";
        msl[20, 3] = "10";
        msl[20, 4] = string.Empty;
        msl[20, 5] = ResourceBootstrap.LookupString(4855);
        msl[20, 6] = ResourceBootstrap.LookupString(4161);
        msl[20, 7] = "1";
        msl[20, 8] = "0";

        msl[21, 0] = ResourceBootstrap.LookupString(4858);
        msl[21, 1] = ResourceBootstrap.LookupString(4143);
        msl[21, 2] = "0";
        msl[21, 3] = "10";
        msl[21, 4] = string.Empty;
        msl[21, 5] = ResourceBootstrap.LookupString(4842);
        msl[21, 6] = "0";
        msl[21, 7] = "1";
        msl[21, 8] = "0";

        msl[22, 0] = ResourceBootstrap.LookupString(4841);
        msl[22, 1] = ResourceBootstrap.LookupString(4826);
        msl[22, 2] = "0";
        msl[22, 3] = "10";
        msl[22, 4] = string.Empty;
        msl[22, 5] = ResourceBootstrap.LookupString(4803);
        msl[22, 6] = ResourceBootstrap.LookupString(4159);
        msl[22, 7] = ResourceBootstrap.LookupString(9917);
        msl[22, 8] = "0";

        msl[23, 0] = ResourceBootstrap.LookupString(4804);
        msl[23, 1] = ResourceBootstrap.LookupString(4662);
        msl[23, 2] = "0";
        msl[23, 3] = "10";
        msl[23, 4] = string.Empty;
        msl[23, 5] = ResourceBootstrap.LookupString(4159);
        msl[23, 6] = "0";
        msl[23, 7] = "1";
        msl[23, 8] = "0";

        msl[24, 0] = ResourceBootstrap.LookupString(4642);
        msl[24, 1] = ResourceBootstrap.LookupString(4652);
        msl[24, 2] = "0";
        msl[24, 3] = "10";
        msl[24, 4] = string.Empty;
        msl[24, 5] = ResourceBootstrap.LookupString(4637);
        msl[24, 6] = "1";
        msl[24, 7] = "1";
        msl[24, 8] = "0";

        msl[25, 0] = ResourceBootstrap.LookupString(4608);
        msl[25, 1] = ResourceBootstrap.LookupString(4620);
        msl[25, 2] = "0";
        msl[25, 3] = "10";
        msl[25, 4] = string.Empty;
        msl[25, 5] = ResourceBootstrap.LookupString(4728);
        msl[25, 6] = "0";
        msl[25, 7] = ResourceBootstrap.LookupString(9917);
        msl[25, 8] = "0";

        msl[26, 0] = ResourceBootstrap.LookupString(4733);
        msl[26, 1] = ResourceBootstrap.LookupString(5099);
        msl[26, 2] = "0";
        msl[26, 3] = "10";
        msl[26, 4] = string.Empty;
        msl[26, 5] = ResourceBootstrap.LookupString(4716);
        msl[26, 6] = ResourceBootstrap.LookupString(9917);
        msl[26, 7] = "1";
        msl[26, 8] = "0";

        msl[27, 0] = ResourceBootstrap.LookupString(4691);
        msl[27, 1] = ResourceBootstrap.LookupString(4921);
        msl[27, 2] = "0";
        msl[27, 3] = "10";
        msl[27, 4] = string.Empty;
        msl[27, 5] = ResourceBootstrap.LookupString(4700);
        msl[27, 6] = ResourceBootstrap.LookupString(4322);
        msl[27, 7] = "1";
        msl[27, 8] = "0";

        msl[28, 0] = ResourceBootstrap.LookupString(4675);
        msl[28, 1] = ResourceBootstrap.LookupString(4680);
        msl[28, 2] = "0";
        msl[28, 3] = "10";
        msl[28, 4] = string.Empty;
        msl[28, 5] = ResourceBootstrap.LookupString(3513);
        msl[28, 6] = "0";
        msl[28, 7] = ResourceBootstrap.LookupString(9917);
        msl[28, 8] = "0";

        msl[29, 0] = ResourceBootstrap.LookupString(3490);
        msl[29, 1] = ResourceBootstrap.LookupString(4229);
        msl[29, 2] = "0";
        msl[29, 3] = "10";
        msl[29, 4] = string.Empty;
        msl[29, 5] = ResourceBootstrap.LookupString(3499);
        msl[29, 6] = "1";
        msl[29, 7] = "1";
        msl[29, 8] = "0";

        msl[30, 0] = ResourceBootstrap.LookupString(3502);
        msl[30, 1] = ResourceBootstrap.LookupString(4183);
        msl[30, 2] = "0";
        msl[30, 3] = "10";
        msl[30, 4] = string.Empty;
        msl[30, 5] = ResourceBootstrap.LookupString(3477);
        msl[30, 6] = "1";
        msl[30, 7] = "1";
        msl[30, 8] = "0";

        msl[31, 0] = ResourceBootstrap.LookupString(3480);
        msl[31, 1] = ResourceBootstrap.LookupString(3471);
        msl[31, 2] = "0";
        msl[31, 3] = "10";
        msl[31, 4] = string.Empty;
        msl[31, 5] = ResourceBootstrap.LookupString(3581);
        msl[31, 6] = ResourceBootstrap.LookupString(3558);
        msl[31, 7] = ResourceBootstrap.LookupString(9917);
        msl[31, 8] = "0";

        msl[32, 0] = ResourceBootstrap.LookupString(3556);
        msl[32, 1] = ResourceBootstrap.LookupString(4149);
        msl[32, 2] = "0";
        msl[32, 3] = "10";
        msl[32, 4] = string.Empty;
        msl[32, 5] = ResourceBootstrap.LookupString(3543);
        msl[32, 6] = ResourceBootstrap.LookupString(4105);
        msl[32, 7] = "1";
        msl[32, 8] = "0";

        msl[33, 0] = ResourceBootstrap.LookupString(3546);
        msl[33, 1] = ResourceBootstrap.LookupString(4143);
        msl[33, 2] = "0";
        msl[33, 3] = "10";
        msl[33, 4] = string.Empty;
        msl[33, 5] = ResourceBootstrap.LookupString(3520);
        msl[33, 6] = "0";
        msl[33, 7] = "1";
        msl[33, 8] = "0";

        msl[34, 0] = ResourceBootstrap.LookupString(3527);
        msl[34, 1] = ResourceBootstrap.LookupString(3529);
        msl[34, 2] = "0";
        msl[34, 3] = "10";
        msl[34, 4] = string.Empty;
        msl[34, 5] = ResourceBootstrap.LookupString(3381);
        msl[34, 6] = ResourceBootstrap.LookupString(3390);
        msl[34, 7] = ResourceBootstrap.LookupString(9917);
        msl[34, 8] = "0";

        msl[35, 0] = ResourceBootstrap.LookupString(3389);
        msl[35, 1] = ResourceBootstrap.LookupString(5099);
        msl[35, 2] = "0";
        msl[35, 3] = "10";
        msl[35, 4] = string.Empty;
        msl[35, 5] = ResourceBootstrap.LookupString(3346);
        msl[35, 6] = "0";
        msl[35, 7] = "1";
        msl[35, 8] = "0";

        msl[36, 0] = ResourceBootstrap.LookupString(3345);
        msl[36, 1] = ResourceBootstrap.LookupString(4662);
        msl[36, 2] = "0";
        msl[36, 3] = "10";
        msl[36, 4] = string.Empty;
        msl[36, 5] = ResourceBootstrap.LookupString(3334);
        msl[36, 6] = ResourceBootstrap.LookupString(9917);
        msl[36, 7] = "1";
        msl[36, 8] = "0";

        msl[37, 0] = ResourceBootstrap.LookupString(3332);
        msl[37, 1] = ResourceBootstrap.LookupString(3450);
        msl[37, 2] = "0";
        msl[37, 3] = "10";
        msl[37, 4] = string.Empty;
        msl[37, 5] = ResourceBootstrap.LookupString(3430);
        msl[37, 6] = "0";
        msl[37, 7] = ResourceBootstrap.LookupString(9917);
        msl[37, 8] = "0";

        msl[38, 0] = ResourceBootstrap.LookupString(3435);
        msl[38, 1] = ResourceBootstrap.LookupString(3436);
        msl[38, 2] = "0";
        msl[38, 3] = "10";
        msl[38, 4] = string.Empty;
        msl[38, 5] = ResourceBootstrap.LookupString(3418);
        msl[38, 6] = "1";
        msl[38, 7] = "1";
        msl[38, 8] = "0";

        msl[39, 0] = ResourceBootstrap.LookupString(3417);
        msl[39, 1] = ResourceBootstrap.LookupString(3406);
        msl[39, 2] = "0";
        msl[39, 3] = "10";
        // Row 39 is the first row with a non-empty column 4.
        msl[39, 4] = ResourceBootstrap.LookupString(3249);
        msl[39, 5] = ResourceBootstrap.LookupString(3253);
        msl[39, 6] = ResourceBootstrap.LookupString(4161);
        msl[39, 7] = "1";
        msl[39, 8] = "0";

        msl[40, 0] = ResourceBootstrap.LookupString(3256);
        msl[40, 1] = ResourceBootstrap.LookupString(3246);
        msl[40, 2] = "0";
        msl[40, 3] = "10";
        msl[40, 4] = string.Empty;
        msl[40, 5] = ResourceBootstrap.LookupString(3222);
        msl[40, 6] = "1";
        msl[40, 7] = ResourceBootstrap.LookupString(9917);
        msl[40, 8] = "0";

        msl[41, 0] = ResourceBootstrap.LookupString(3227);
        msl[41, 1] = ResourceBootstrap.LookupString(3203);
        msl[41, 2] = "0";
        msl[41, 3] = "10";
        msl[41, 4] = ResourceBootstrap.LookupString(3208);
        msl[41, 5] = ResourceBootstrap.LookupString(3212);
        msl[41, 6] = ResourceBootstrap.LookupString(4161);
        msl[41, 7] = "1";
        msl[41, 8] = "0";

        msl[42, 0] = ResourceBootstrap.LookupString(3315);
        msl[42, 1] = ResourceBootstrap.LookupString(3325);
        msl[42, 2] = "0";
        msl[42, 3] = "10";
        msl[42, 4] = ResourceBootstrap.LookupString(3308);
        msl[42, 5] = ResourceBootstrap.LookupString(3280);
        msl[42, 6] = ResourceBootstrap.LookupString(4161);
        msl[42, 7] = "1";
        msl[42, 8] = "0";

        msl[43, 0] = ResourceBootstrap.LookupString(3287);
        msl[43, 1] = ResourceBootstrap.LookupString(3268);
        msl[43, 2] = "0";
        msl[43, 3] = "10";
        msl[43, 4] = string.Empty;
        msl[43, 5] = ResourceBootstrap.LookupString(3132);
        msl[43, 6] = "1";
        msl[43, 7] = ResourceBootstrap.LookupString(9917);
        msl[43, 8] = "0";

        msl[44, 0] = ResourceBootstrap.LookupString(3105);
        msl[44, 1] = ResourceBootstrap.LookupString(4229);
        msl[44, 2] = "0";
        msl[44, 3] = "10";
        msl[44, 4] = string.Empty;
        msl[44, 5] = ResourceBootstrap.LookupString(3119);
        msl[44, 6] = "1";
        msl[44, 7] = "1";
        msl[44, 8] = "0";

        msl[45, 0] = ResourceBootstrap.LookupString(3090);
        msl[45, 1] = ResourceBootstrap.LookupString(3072);
        msl[45, 2] = "0";
        msl[45, 3] = "10";
        msl[45, 4] = string.Empty;
        msl[45, 5] = ResourceBootstrap.LookupString(3185);
        msl[45, 6] = ResourceBootstrap.LookupString(4322);
        msl[45, 7] = "1";
        msl[45, 8] = "0";

        msl[46, 0] = ResourceBootstrap.LookupString(3188);
        msl[46, 1] = ResourceBootstrap.LookupString(5006);
        msl[46, 2] = "0";
        msl[46, 3] = "10";
        msl[46, 4] = string.Empty;
        msl[46, 5] = ResourceBootstrap.LookupString(3182);
        msl[46, 6] = ResourceBootstrap.LookupString(3334);
        msl[46, 7] = ResourceBootstrap.LookupString(9917);
        msl[46, 8] = "0";

        msl[47, 0] = ResourceBootstrap.LookupString(3155);
        msl[47, 1] = ResourceBootstrap.LookupString(4183);
        msl[47, 2] = "0";
        msl[47, 3] = "10";
        msl[47, 4] = string.Empty;
        msl[47, 5] = ResourceBootstrap.LookupString(3141);
        msl[47, 6] = "0";
        msl[47, 7] = "1";
        msl[47, 8] = "0";

        msl[48, 0] = ResourceBootstrap.LookupString(3144);
        msl[48, 1] = ResourceBootstrap.LookupString(4022);
        msl[48, 2] = "0";
        msl[48, 3] = "10";
        msl[48, 4] = ResourceBootstrap.LookupString(4006);
        msl[48, 5] = ResourceBootstrap.LookupString(4010);
        msl[48, 6] = "0";
        msl[48, 7] = "1";
        msl[48, 8] = "0";

        msl[49, 0] = ResourceBootstrap.LookupString(4009);
        msl[49, 1] = ResourceBootstrap.LookupString(3989);
        msl[49, 2] = "0";
        msl[49, 3] = "10";
        msl[49, 4] = string.Empty;
        msl[49, 5] = ResourceBootstrap.LookupString(3971);
        msl[49, 6] = ResourceBootstrap.LookupString(4322);
        msl[49, 7] = ResourceBootstrap.LookupString(9917);
        msl[49, 8] = "0";

        msl[50, 0] = ResourceBootstrap.LookupString(3972);
        msl[50, 1] = ResourceBootstrap.LookupString(4143);
        msl[50, 2] = "0";
        msl[50, 3] = "10";
        msl[50, 4] = string.Empty;
        msl[50, 5] = ResourceBootstrap.LookupString(4086);
        msl[50, 6] = ResourceBootstrap.LookupString(4105);
        msl[50, 7] = "1";
        msl[50, 8] = "0";

        msl[51, 0] = ResourceBootstrap.LookupString(4085);
        msl[51, 1] = ResourceBootstrap.LookupString(3406);
        msl[51, 2] = "0";
        msl[51, 3] = "10";
        msl[51, 4] = ResourceBootstrap.LookupString(3249);
        msl[51, 5] = ResourceBootstrap.LookupString(4065);
        msl[51, 6] = "0";
        msl[51, 7] = "1";
        msl[51, 8] = "0";

        msl[52, 0] = ResourceBootstrap.LookupString(4068);
        msl[52, 1] = ResourceBootstrap.LookupString(4881);
        msl[52, 2] = "0";
        msl[52, 3] = "10";
        msl[52, 4] = string.Empty;
        msl[52, 5] = ResourceBootstrap.LookupString(4058);
        msl[52, 6] = ResourceBootstrap.LookupString(4063);
        msl[52, 7] = ResourceBootstrap.LookupString(9917);
        msl[52, 8] = "0";

        msl[53, 0] = ResourceBootstrap.LookupString(4061);
        msl[53, 1] = ResourceBootstrap.LookupString(4149);
        msl[53, 2] = "0";
        msl[53, 3] = "10";
        msl[53, 4] = string.Empty;
        msl[53, 5] = ResourceBootstrap.LookupString(3558);
        msl[53, 6] = ResourceBootstrap.LookupString(9917);
        msl[53, 7] = "1";
        msl[53, 8] = "0";

        msl[54, 0] = ResourceBootstrap.LookupString(4046);
        msl[54, 1] = ResourceBootstrap.LookupString(3902);
        msl[54, 2] = "0";
        msl[54, 3] = "10";
        msl[54, 4] = ResourceBootstrap.LookupString(3879);
        msl[54, 5] = ResourceBootstrap.LookupString(3883);
        msl[54, 6] = ResourceBootstrap.LookupString(3886);
        msl[54, 7] = "1";
        msl[54, 8] = "0";

        msl[55, 0] = ResourceBootstrap.LookupString(3885);
        msl[55, 1] = ResourceBootstrap.LookupString(4680);
        msl[55, 2] = "0";
        msl[55, 3] = "10";
        msl[55, 4] = string.Empty;
        msl[55, 5] = ResourceBootstrap.LookupString(3866);
        msl[55, 6] = "0";
        msl[55, 7] = ResourceBootstrap.LookupString(9917);
        msl[55, 8] = "0";

        msl[56, 0] = ResourceBootstrap.LookupString(3871);
        msl[56, 1] = ResourceBootstrap.LookupString(5099);
        msl[56, 2] = "0";
        msl[56, 3] = "10";
        msl[56, 4] = string.Empty;
        msl[56, 5] = ResourceBootstrap.LookupString(3850);
        msl[56, 6] = ResourceBootstrap.LookupString(9917);
        msl[56, 7] = "1";
        msl[56, 8] = "0";

        msl[57, 0] = ResourceBootstrap.LookupString(3849);
        msl[57, 1] = ResourceBootstrap.LookupString(3203);
        msl[57, 2] = "0";
        msl[57, 3] = "10";
        msl[57, 4] = string.Empty;
        msl[57, 5] = ResourceBootstrap.LookupString(3957);
        msl[57, 6] = ResourceBootstrap.LookupString(4161);
        msl[57, 7] = "1";
        msl[57, 8] = "0";

        msl[58, 0] = ResourceBootstrap.LookupString(3960);
        msl[58, 1] = ResourceBootstrap.LookupString(3945);
        msl[58, 2] = "0";
        msl[58, 3] = "10";
        msl[58, 4] = string.Empty;
        msl[58, 5] = ResourceBootstrap.LookupString(3925);
        msl[58, 6] = "0";
        msl[58, 7] = ResourceBootstrap.LookupString(9917);
        msl[58, 8] = "0";

        msl[59, 0] = ResourceBootstrap.LookupString(3934);
        msl[59, 1] = ResourceBootstrap.LookupString(4229);
        msl[59, 2] = "0";
        msl[59, 3] = "10";
        msl[59, 4] = string.Empty;
        msl[59, 5] = ResourceBootstrap.LookupString(3762);
        msl[59, 6] = ResourceBootstrap.LookupString(9917);
        msl[59, 7] = "1";
        msl[59, 8] = "0";

        msl[60, 0] = ResourceBootstrap.LookupString(3761);
        msl[60, 1] = ResourceBootstrap.LookupString(3745);
        msl[60, 2] = "0";
        msl[60, 3] = "10";
        msl[60, 4] = ResourceBootstrap.LookupString(3728);
        msl[60, 5] = ResourceBootstrap.LookupString(3732);
        msl[60, 6] = "1";
        msl[60, 7] = "1";
        msl[60, 8] = "0";

        msl[61, 0] = ResourceBootstrap.LookupString(3739);
        msl[61, 1] = ResourceBootstrap.LookupString(3713);
        msl[61, 2] = "0";
        msl[61, 3] = "10";
        msl[61, 4] = string.Empty;
        msl[61, 5] = ResourceBootstrap.LookupString(3726);
        msl[61, 6] = ResourceBootstrap.LookupString(3390);
        msl[61, 7] = ResourceBootstrap.LookupString(9917);
        msl[61, 8] = "0";

        msl[62, 0] = ResourceBootstrap.LookupString(3827);
        msl[62, 1] = ResourceBootstrap.LookupString(4662);
        msl[62, 2] = "0";
        msl[62, 3] = "10";
        msl[62, 4] = string.Empty;
        msl[62, 5] = ResourceBootstrap.LookupString(3808);
        msl[62, 6] = ResourceBootstrap.LookupString(3390);
        msl[62, 7] = "1";
        msl[62, 8] = "0";

        msl[63, 0] = ResourceBootstrap.LookupString(3814);
        msl[63, 1] = ResourceBootstrap.LookupString(4022);
        msl[63, 2] = "0";
        msl[63, 3] = "10";
        msl[63, 4] = ResourceBootstrap.LookupString(4006);
        msl[63, 5] = ResourceBootstrap.LookupString(3823);
        msl[63, 6] = ResourceBootstrap.LookupString(4161);
        msl[63, 7] = "1";
        msl[63, 8] = "0";

        msl[64, 0] = ResourceBootstrap.LookupString(3794);
        msl[64, 1] = ResourceBootstrap.LookupString(3778);
        msl[64, 2] = "0";
        msl[64, 3] = "10";
        msl[64, 4] = string.Empty;
        msl[64, 5] = ResourceBootstrap.LookupString(3786);
        msl[64, 6] = ResourceBootstrap.LookupString(4161);
        msl[64, 7] = ResourceBootstrap.LookupString(9917);
        msl[64, 8] = "0";

        msl[65, 0] = ResourceBootstrap.LookupString(3791);
        msl[65, 1] = ResourceBootstrap.LookupString(4183);
        msl[65, 2] = "0";
        msl[65, 3] = "10";
        msl[65, 4] = string.Empty;
        msl[65, 5] = ResourceBootstrap.LookupString(3643);
        msl[65, 6] = ResourceBootstrap.LookupString(4105);
        msl[65, 7] = "1";
        msl[65, 8] = "0";

        msl[66, 0] = ResourceBootstrap.LookupString(3646);
        msl[66, 1] = ResourceBootstrap.LookupString(3450);
        msl[66, 2] = "0";
        msl[66, 3] = "10";
        msl[66, 4] = string.Empty;
        msl[66, 5] = ResourceBootstrap.LookupString(3600);
        msl[66, 6] = "1";
        msl[66, 7] = ResourceBootstrap.LookupString(9917);
        msl[66, 8] = "0";

        msl[67, 0] = ResourceBootstrap.LookupString(3605);
        msl[67, 1] = ResourceBootstrap.LookupString(4143);
        msl[67, 2] = "0";
        msl[67, 3] = "10";
        msl[67, 4] = string.Empty;
        msl[67, 5] = ResourceBootstrap.LookupString(3589);
        msl[67, 6] = "0";
        msl[67, 7] = "1";
        msl[67, 8] = "0";

        msl[68, 0] = ResourceBootstrap.LookupString(3592);
        msl[68, 1] = ResourceBootstrap.LookupString(4217);
        msl[68, 2] = "0";
        msl[68, 3] = ResourceBootstrap.LookupString(4159);
        msl[68, 4] = string.Empty;
        msl[68, 5] = ResourceBootstrap.LookupString(3704);
        msl[68, 6] = ResourceBootstrap.LookupString(3543);
        msl[68, 7] = ResourceBootstrap.LookupString(9917);
        msl[68, 8] = "0";

        msl[69, 0] = ResourceBootstrap.LookupString(3709);
        msl[69, 1] = ResourceBootstrap.LookupString(3471);
        msl[69, 2] = "0";
        msl[69, 3] = ResourceBootstrap.LookupString(4159);
        msl[69, 4] = string.Empty;
        msl[69, 5] = ResourceBootstrap.LookupString(3691);
        msl[69, 6] = ResourceBootstrap.LookupString(3390);
        msl[69, 7] = ResourceBootstrap.LookupString(9917);
        msl[69, 8] = "0";

        msl[70, 0] = ResourceBootstrap.LookupString(3692);
        msl[70, 1] = ResourceBootstrap.LookupString(3529);
        msl[70, 2] = "0";
        msl[70, 3] = ResourceBootstrap.LookupString(4159);
        msl[70, 4] = string.Empty;
        msl[70, 5] = ResourceBootstrap.LookupString(3679);
        msl[70, 6] = ResourceBootstrap.LookupString(4322);
        msl[70, 7] = ResourceBootstrap.LookupString(9917);
        msl[70, 8] = "0";

        msl[71, 0] = ResourceBootstrap.LookupString(3648);
        msl[71, 1] = ResourceBootstrap.LookupString(3656);
        msl[71, 2] = "0";
        msl[71, 3] = "10";
        msl[71, 4] = ResourceBootstrap.LookupString(2487);
        msl[71, 5] = ResourceBootstrap.LookupString(2491);
        msl[71, 6] = "0";
        msl[71, 7] = "1";
        msl[71, 8] = "0";

        msl[72, 0] = ResourceBootstrap.LookupString(2494);
        msl[72, 1] = ResourceBootstrap.LookupString(3268);
        msl[72, 2] = "0";
        msl[72, 3] = ResourceBootstrap.LookupString(4159);
        msl[72, 4] = string.Empty;
        msl[72, 5] = ResourceBootstrap.LookupString(2478);
        msl[72, 6] = "1";
        msl[72, 7] = ResourceBootstrap.LookupString(9917);
        msl[72, 8] = "0";

        msl[73, 0] = ResourceBootstrap.LookupString(2451);
        msl[73, 1] = ResourceBootstrap.LookupString(4826);
        msl[73, 2] = "0";
        msl[73, 3] = ResourceBootstrap.LookupString(4159);
        msl[73, 4] = string.Empty;
        msl[73, 5] = ResourceBootstrap.LookupString(2435);
        msl[73, 6] = ResourceBootstrap.LookupString(4161);
        msl[73, 7] = ResourceBootstrap.LookupString(9917);
        msl[73, 8] = "0";

        msl[74, 0] = ResourceBootstrap.LookupString(2436);
        msl[74, 1] = ResourceBootstrap.LookupString(2447);
        msl[74, 2] = "0";
        msl[74, 3] = ResourceBootstrap.LookupString(4159);
        msl[74, 4] = string.Empty;
        msl[74, 5] = ResourceBootstrap.LookupString(2549);
        msl[74, 6] = ResourceBootstrap.LookupString(4322);
        msl[74, 7] = ResourceBootstrap.LookupString(9917);
        msl[74, 8] = "0";

        msl[75, 0] = ResourceBootstrap.LookupString(2558);
        msl[75, 1] = ResourceBootstrap.LookupString(2534);
        msl[75, 2] = "0";
        msl[75, 3] = "10";
        msl[75, 4] = ResourceBootstrap.LookupString(2536);
        msl[75, 5] = ResourceBootstrap.LookupString(2540);
        msl[75, 6] = ResourceBootstrap.LookupString(4322);
        msl[75, 7] = "1";
        msl[75, 8] = "0";

        msl[76, 0] = ResourceBootstrap.LookupString(2515);
        msl[76, 1] = ResourceBootstrap.LookupString(4620);
        msl[76, 2] = "0";
        msl[76, 3] = ResourceBootstrap.LookupString(4159);
        msl[76, 4] = string.Empty;
        msl[76, 5] = ResourceBootstrap.LookupString(2498);
        msl[76, 6] = ResourceBootstrap.LookupString(4161);
        msl[76, 7] = ResourceBootstrap.LookupString(9917);
        msl[76, 8] = "0";

        msl[77, 0] = ResourceBootstrap.LookupString(2503);
        msl[77, 1] = ResourceBootstrap.LookupString(2511);
        msl[77, 2] = "0";
        msl[77, 3] = ResourceBootstrap.LookupString(4159);
        msl[77, 4] = string.Empty;
        msl[77, 5] = ResourceBootstrap.LookupString(2352);
        msl[77, 6] = "0";
        msl[77, 7] = ResourceBootstrap.LookupString(9917);
        msl[77, 8] = "0";

        msl[78, 0] = ResourceBootstrap.LookupString(2357);
        msl[78, 1] = ResourceBootstrap.LookupString(2337);
        msl[78, 2] = "0";
        msl[78, 3] = "10";
        msl[78, 4] = ResourceBootstrap.LookupString(2349);
        msl[78, 5] = ResourceBootstrap.LookupString(2321);
        msl[78, 6] = "0";
        msl[78, 7] = "1";
        msl[78, 8] = "0";

        msl[79, 0] = ResourceBootstrap.LookupString(2324);
        msl[79, 1] = ResourceBootstrap.LookupString(5006);
        msl[79, 2] = "0";
        msl[79, 3] = "10";
        msl[79, 4] = string.Empty;
        msl[79, 5] = ResourceBootstrap.LookupString(2310);
        msl[79, 6] = ResourceBootstrap.LookupString(4322);
        msl[79, 7] = ResourceBootstrap.LookupString(9917);
        msl[79, 8] = "0";

        msl[80, 0] = ResourceBootstrap.LookupString(2315);
        msl[80, 1] = ResourceBootstrap.LookupString(3989);
        msl[80, 2] = "0";
        msl[80, 3] = "10";
        msl[80, 4] = string.Empty;
        msl[80, 5] = ResourceBootstrap.LookupString(2426);
        msl[80, 6] = ResourceBootstrap.LookupString(3390);
        msl[80, 7] = ResourceBootstrap.LookupString(9917);
        msl[80, 8] = "0";

        msl[81, 0] = ResourceBootstrap.LookupString(2431);
        msl[81, 1] = ResourceBootstrap.LookupString(2409);
        msl[81, 2] = "0";
        msl[81, 3] = "10";
        msl[81, 4] = ResourceBootstrap.LookupString(2391);
        msl[81, 5] = ResourceBootstrap.LookupString(2395);
        msl[81, 6] = ResourceBootstrap.LookupString(2398);
        msl[81, 7] = "1";
        // This is the only built-in row whose column 8 is not the literal "0".
        msl[81, 8] = ResourceBootstrap.LookupString(9917);

        msl[82, 0] = ResourceBootstrap.LookupString(2397);
        msl[82, 1] = ResourceBootstrap.LookupString(3529);
        msl[82, 2] = "0";
        msl[82, 3] = "10";
        msl[82, 4] = string.Empty;
        msl[82, 5] = ResourceBootstrap.LookupString(2378);
        msl[82, 6] = ResourceBootstrap.LookupString(4105);
        msl[82, 7] = ResourceBootstrap.LookupString(9917);
        msl[82, 8] = "0";

        msl[83, 0] = ResourceBootstrap.LookupString(2383);
        msl[83, 1] = ResourceBootstrap.LookupString(2238);
        msl[83, 2] = "0";
        msl[83, 3] = "10";
        msl[83, 4] = string.Empty;
        msl[83, 5] = ResourceBootstrap.LookupString(2217);
        msl[83, 6] = ResourceBootstrap.LookupString(4161);
        msl[83, 7] = ResourceBootstrap.LookupString(9917);
        msl[83, 8] = "0";

        // Set after all rows are written. The method runs in one call without yielding, so no
        // other script can read msl between the new allocation and the last row.
        listLoaded = true;
    }
}
