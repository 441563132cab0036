/*
 * Turns a localized line of voice-over text into timed subtitle chunks and plays them against an
 * AudioSource. Show takes one of two paths. Text starting with "[s" carries its own start and end
 * time for each segment and runs through ProcessSubtitlesPreSplit. Any other text is packed by
 * SplitText into one- or two-line chunks, and ProcessSubtitles spreads the clip length over them.
 * Each coroutine updates m_currentSubtitle and reports it through OnShow, OnHide and OnUpdateText.
 * Hide and a new Show stop the running coroutine first, so only one plays at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Globalization;
using System;

public class Subtitle : MonoBehaviour
{
    public delegate void Delegate();
    public delegate void StringDelegate(string a_string);

    public Delegate OnShow;
    public Delegate OnHide;
    public StringDelegate OnUpdateText;

    /// <summary>
    /// Splits after a sentence-ending mark only where whitespace follows and then an uppercase
    /// letter; the whitespace itself is dropped.
    /// </summary>
    private static readonly Regex s_defaultSentenceSplitter = new Regex(@"(?<=[.?!;。？！；])\s+(?=\p{Lu})");
    /// <summary>
    /// Used for Chinese: it splits right after any sentence-ending mark and needs no whitespace or
    /// capital letter.
    /// </summary>
    private static readonly Regex s_chineseSentenceSplitter = new Regex(@"(?<=[.?!;。？！；])");
    /// <summary>
    /// Splits a long sentence after a pilcrow, comma, fullwidth comma or semicolon, keeping each
    /// mark at the end of its part.
    /// </summary>
    private static readonly Regex s_sentencePartSplitter = new Regex(@"(?<=[¶,;，])");



    private Coroutine m_processSubtitles;

    private string m_currentSubtitle = string.Empty;
    public bool SubtitleInProgress
    {
        // True only while a chunk is set; Hide and the gaps between pre-timed segments clear it.
        get { return !string.IsNullOrEmpty(m_currentSubtitle); }
    }

    public void Hide()
    {
        if (m_processSubtitles != null)
        {
            StopCoroutine(m_processSubtitles);
            m_processSubtitles = null;
        }

        m_currentSubtitle = string.Empty;

        if (OnHide != null)
        {
            OnHide();
        }
    }

    public void Show(IStringLibraryReader a_reader, StringLibrary a_lib, AudioSource a_audioSource)
    {
        if (m_processSubtitles != null)
        {
            StopCoroutine(m_processSubtitles);
            m_processSubtitles = null;
        }

        string loc = a_reader.GetValue(a_lib);

        // Pre-timed text looks like "[s1.5e3.2]First line[s3.4e6]Second line". Each segment gives
        // its start and end in clip seconds, and its text runs up to the next "[".
        if (loc.StartsWith("[s"))
        {
            Regex segmentFinder = new Regex(@"\[s(\d*\.?\d*)e(\d*\.?\d*)\]([^[]*)", RegexOptions.Singleline);
            MatchCollection matches = segmentFinder.Matches(loc);
            string[] strings = new string[matches.Count];

            float[] startTimes = new float[matches.Count];
            float[] endTimes = new float[matches.Count];

            for (int i = 0; i < matches.Count; i++)
            {
                Match match = matches[i];

                if (match.Success)
                {
                    // A time that fails to parse, such as an empty group, stays 0. A start of 0
                    // shows the segment at once, and an end of 0 skips the end wait.
                    float.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out startTimes[i]);
                    strings[i] = match.Groups[3].Value;
                    float.TryParse(match.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out endTimes[i]);
                }
            }

            m_processSubtitles = StartCoroutine(ProcessSubtitlesPreSplit(strings, startTimes, endTimes, a_audioSource));
        }
        else
        {
            // Split the lines and find the time
            List<string> subs = SplitText(loc, LanguageManager.Instance.CurrentLanguage);
            m_processSubtitles = StartCoroutine(ProcessSubtitles(subs, a_audioSource.clip.length));
        }



        
    }

    public void UpdateText()
    {
        if (OnUpdateText != null)
        {
            OnUpdateText(m_currentSubtitle);
        }
    }

    /// <summary>
    /// Follows the audio position rather than a separate clock: each wait is the segment's time
    /// minus a_audioSource.time, so a segment whose start has already passed shows at once.
    /// </summary>
    private IEnumerator ProcessSubtitlesPreSplit(string[] a_lines, float[] a_startTimes, float[] a_endTimes, AudioSource a_audioSource)
    {
        int lineIndex = 0;
        while (lineIndex < a_lines.Length && a_audioSource != null)
        {
            // Example: a start of 3.0 with the clip at 1.2 waits 1.8 seconds, with the text hidden
            // during the gap.
            float startWaitTime = a_startTimes[lineIndex] - a_audioSource.time;
            if (startWaitTime > 0)
            {
                if (OnHide != null)
                {
                    OnHide();
                }

                m_currentSubtitle = string.Empty;

                yield return new WaitForSeconds(startWaitTime);
            }

            m_currentSubtitle = a_lines[lineIndex];

            if (OnShow != null)
            {
                OnShow();
            }

           UpdateText();

            // The source can be destroyed during the start wait, so playback ends here instead of
            // reading its time.
            if (a_audioSource == null)
            {
                break;
            }

            float endWaitTime = a_endTimes[lineIndex] - a_audioSource.time;

            // If the end time has already passed, the text stays up until the next segment
            // replaces it.
            if (endWaitTime > 0)
            {
                yield return new WaitForSeconds(endWaitTime);

                if (OnHide != null)
                {
                    OnHide();
                }

                m_currentSubtitle = string.Empty;
            }

            lineIndex++;
        }

        if (OnHide != null)
        {
            OnHide();
        }
    }

    /// <summary>
    /// Gives each chunk a reading weight, then scales the weights so they add up to the clip
    /// length. Example: chunks of 6 and 4 words weigh 2.58 and 1.72, for a total of 4.3. An
    /// 8.6-second clip gives a scale of 2, so the chunks show for 5.16 and 3.44 seconds.
    /// </summary>
    private IEnumerator ProcessSubtitles(List<string> a_subtitles, float a_clipLength)
    {
        if (OnShow != null)
        {
            OnShow();
        }

        // Setup the lengths
        List<float> subtitleLengths = new List<float>();
        float totalSubtitleLength = 0;
        foreach (string subtitle in a_subtitles)
        {
            int strLength = 0;
            float scalar;

            // Japanese and Chinese weigh each character; all other languages weigh each
            // whitespace-separated word.
            switch (LanguageManager.Instance.CurrentLanguage)
            {
                case "ja":
                    strLength = subtitle.Length;
                    scalar = 0.32f;
                    break;
                case "zh":
                    strLength = subtitle.Length;
                    scalar = 0.30f;
                    break;
                default:
                    if (!string.IsNullOrEmpty(subtitle))
                    {
                        // Split() with no arguments splits on whitespace, so repeated spaces add
                        // empty entries to the count.
                        strLength = subtitle.Split().Length;
                        
                    }
                    scalar = 0.43f;
                    break;
            }

            float length = strLength * scalar;
            subtitleLengths.Add(length);
            totalSubtitleLength += length;
        }

       
        float subtitleLengthScale = a_clipLength / totalSubtitleLength;

        for (int i = 0; i < a_subtitles.Count; i++)
        {
            string subtitle = a_subtitles[i];

            float time = subtitleLengths[i] * subtitleLengthScale;

            m_currentSubtitle = subtitle;

            UpdateText();

            if (time > 0)
            {
                yield return new WaitForSeconds(time);
            }
        }

        Hide();
    }

    /// <summary>
    /// Packs text into chunks of at most two lines, keeping each line under 45 characters and each
    /// pair under 68. Whole sentences are tried first. A sentence that will not fit flushes the
    /// pending lines and is retried part by part. A part that is still too long is cut into pieces
    /// of about 34 characters and forced in. Two-line chunks are joined by "\n".
    /// </summary>
    public static List<string> SplitText(string a_loc, string a_languageCode = "en")
    {
        List<string> splitText = new List<string>();
        StringBuilder line = new StringBuilder();
        // Holds completed lines waiting to be paired; lineIndex counts how many are filled, from 0
        // to 2.
        string[] lines = new string[2];

        int lineIndex = 0;

        Regex sentenceSplitter = s_defaultSentenceSplitter;
        bool addSpace = true;

        switch (a_languageCode)
        {
            case "zh":
                sentenceSplitter = s_chineseSentenceSplitter;
                addSpace = false;
                break;
        }

        string[] sentences = sentenceSplitter.Split(a_loc);
        foreach (string sentence in sentences)
        {
            if (AddLine(sentence, 45, 68, ref line, ref lineIndex, splitText, ref lines, false, addSpace))
            {
                continue;
            }

            // We weren't able to append a whole sentence in, so flush here.
            if (line.Length > 0)
            {
                Flush(ref line, ref lineIndex, splitText, ref lines);
            }

            // Sentence is too long to appear as a whole so want to check for just commas
            string[] sentenceParts = s_sentencePartSplitter.Split(sentence);
            foreach (var part in sentenceParts)
            {
                if (AddLine(part, 45, 68, ref line, ref lineIndex, splitText, ref lines, false, false))
                {
                    continue;
                }

                int startPos = 0;
                while (startPos < part.Length)
                {
                    int charsLeft = part.Length - startPos;
                    // Cuts the part into roughly equal pieces. Example: 80 characters left gives 3
                    // pieces of 26, and each cut falls at the last space or pilcrow within the 26
                    // characters after startPos.
                    int numSegs = Mathf.CeilToInt(charsLeft / 34.0f);
                    string segment;

                    if (numSegs > 1)
                    {
                        int segmentSize = charsLeft / numSegs;
                        int space = part.LastIndexOf(' ', startPos + segmentSize, segmentSize);
                        int forcedLine = part.LastIndexOf('¶', startPos + segmentSize, segmentSize);
                        int breakPoint = Mathf.Max(space, forcedLine);
                        // If no space or pilcrow is in range, the whole remainder becomes one
                        // piece. Otherwise the next piece starts at the break character itself.
                        segment = breakPoint > 0 ? part.Substring(startPos, breakPoint - startPos) : part.Substring(startPos);

                        startPos = breakPoint > 0 ? breakPoint : part.Length;
                    }
                    else
                    {
                        segment = part.Substring(startPos);
                        startPos = part.Length;
                    }

                    // forceAdd places every piece, even one that is longer than a line.
                    AddLine(segment, 45, 68, ref line, ref lineIndex, splitText, ref lines, true, false);
                }
            }
        }

        // Flush out any remaining line
        Flush(ref line, ref lineIndex, splitText, ref lines);

        return splitText;
    }

    /// <summary>
    /// Returns false only when the sentence neither fits in the current line nor can start a new
    /// one. Appending needs the line to stay under lineCharacterLength and, when one completed line
    /// is pending, the pair to stay under maxPairCharacters. Example with 45 and 68: a pending line
    /// of 30, a current line of 10 and a 20-character sentence give 30 and 60, so the sentence is
    /// appended.
    /// </summary>
    public static bool AddLine(string sentence, int lineCharacterLength, int maxPairCharacters, ref StringBuilder line, ref int lineIndex, List<string> splitText, ref string[] lines, bool forceAdd, bool addSpace)
    {
        // Pilcrows only mark break points and never reach the output, so lengths are measured
        // without them.
        sentence = sentence.Replace("¶", string.Empty);

        // Get the full length
        int fullLength = line.Length;

        if (lineIndex == 1)
        {
            fullLength += lines[0].Length;
        }

        if (line.Length + sentence.Length < lineCharacterLength 
            && fullLength + sentence.Length < maxPairCharacters)
        {
            if (addSpace && line.Length != 0)
            {
                line.Append(' ');
            }

            line.Append(sentence);

            return true;
        }

        // We couldn't append the sentence in, but we can force it in the only line available
        if (forceAdd || ((sentence.Length < lineCharacterLength
            && fullLength + sentence.Length < maxPairCharacters)))
        {
            if (lineIndex == 2)
            {
                StringBuilder full = new StringBuilder();
                full.Append(lines[0] + "\n");
                full.Append(lines[1]);
                splitText.Add(full.ToString());
                lineIndex = 0;
            }

            string lineToFlush = line.ToString().Trim();
            if (!string.IsNullOrEmpty(lineToFlush))
            {
                lines[lineIndex++] = lineToFlush;
            }

            line = new StringBuilder(sentence);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Emits everything pending and resets to empty. With two pending lines, they go out as one
    /// chunk and the current line as another. With one pending line, it is paired with the current
    /// line. Otherwise the current line goes out alone.
    /// </summary>
    public static void Flush(ref StringBuilder line, ref int lineIndex, List<string> splitText, ref string[] lines)
    {
        if (lineIndex == 2)
        {
            StringBuilder full1 = new StringBuilder();
            full1.Append(lines[0] + "\n");
            full1.Append(lines[1]);
            splitText.Add(full1.ToString());

            splitText.Add(line.ToString().Trim());
        }
        else if (lineIndex == 1)
        {
            StringBuilder full2 = new StringBuilder();
            full2.Append(lines[0] + "\n");
            full2.Append(line.ToString().Trim());
            splitText.Add(full2.ToString());
        }
        else
        {
            splitText.Add(line.ToString().Trim());
        }

        line = new StringBuilder();
        lineIndex = 0;
    }
}
