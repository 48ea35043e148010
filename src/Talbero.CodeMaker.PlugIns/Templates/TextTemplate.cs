/*
 * Expands a text template line by line, replacing each tag with the text its ITag object returns,
 * and reports a file name that a FileNameTag produces. ExecuteTemplate reads the file and hands
 * its text to ExecuteTemplateContents, which uses the lines cached for that path when there are
 * any. A line holding a whole tag is processed at once; a line with only a begin tag starts a
 * buffer that grows until a line with an end tag, and the whole block then goes to ProcessTag as
 * one tag. ProcessTag looks the tag text up in a cache before parsing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Talbero.CodeMaker.Core.Template;
using Talbero.CodeMaker.Core.Util;
using Talbero.CodeMaker.Core.Tag;
using Talbero.CodeMaker.PlugIns.Tags;
using Talbero.CodeMaker.PlugIns.Util;

namespace Talbero.CodeMaker.PlugIns.Templates
{
    public class TextTemplate : TemplateSupport
    {
        public override string TemplateName
        {
            get { return "文本模板"; }
        }

        public override string ExecuteTemplateContents(string templatePath, string contents, object value, out string fileName)
        {
            try
            {
                CacheContainers.CleanCache();
                StringBuilder sb = new StringBuilder();
                StringBuilder bufferSb = new StringBuilder();
                string[] templateLines = null;
                // The cache is keyed by path; when the path is cached, the contents argument is
                // not used.
                if (!CacheContainers.Templates.ContainsKey(templatePath))
                {
                    templateLines = StringUtil.SplitString(contents);
                }
                else
                {
                    templateLines = CacheContainers.Templates[templatePath];
                }

                // Stays null unless some tag on a single line is a FileNameTag; when several are,
                // the last one wins.
                fileName = null;
                string tmpFileName;

                string blockTag;
                string[] tags;
                string processTagResult;
                foreach (string templateLine in templateLines)
                {
                    // An empty buffer means no block is open, so this line starts fresh.
                    if (bufferSb.Length == 0)
                    {
                        if (HasFullTag(templateLine))
                        {
                            bufferSb.AppendLine(templateLine);
                            tags = GetTags(templateLine);
                            bool lineBreakRemoved = false;
                            foreach (string tag in tags)
                            {
                                processTagResult = ProcessTag(tag, value, out tmpFileName);

                                if (tmpFileName != null)
                                {
                                    fileName = tmpFileName;
                                }

                                // Replace changes every copy of the tag text in the line, not just
                                // the first.
                                bufferSb = bufferSb.Replace(tag, processTagResult);
                                // An empty result, such as a file-name tag's, removes the line
                                // break written after the previous output line, so the tag line
                                // leaves no blank line behind. This happens once per line, however
                                // many empty tags it holds.
                                if (processTagResult.Length == 0 && sb.Length > 0 && !lineBreakRemoved)
                                {
                                    sb = sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);
                                    lineBreakRemoved = true;
                                }
                            }
                            // Append, not AppendLine, since the buffered line already ends with a
                            // line break.
                            sb.Append(bufferSb.ToString());
                            StringUtil.ClearStringBuilder(bufferSb);
                        }
                        else if (HasBeginTag(templateLine))
                        {
                            bufferSb.AppendLine(templateLine);
                        }
                        else
                        {
                            sb.AppendLine(templateLine);
                        }
                    }
                    else
                    {
                        // Every line inside a block, the end-tag line included, is buffered. A
                        // block still open when the lines run out is never written.
                        bufferSb.AppendLine(templateLine);
                        if (HasEndTag(templateLine))
                        {
                            blockTag = bufferSb.ToString();
                            processTagResult = ProcessTag(blockTag, value, out tmpFileName);
                            // The buffer holds exactly the block text, so after the replacement it
                            // holds only the tag's result.
                            bufferSb = bufferSb.Replace(blockTag, processTagResult);
                            sb.AppendLine(bufferSb.ToString());
                            StringUtil.ClearStringBuilder(bufferSb);

                        }
                    }
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override string ExecuteTemplate(string templatePath, object value, out string fileName)
        {
            try
            {
                string templateText = string.Empty;
                using (TextReader sr = new StreamReader(templatePath))
                {
                    templateText = sr.ReadToEnd();
                    sr.Close();
                }

               return ExecuteTemplateContents(templatePath, templateText, value, out fileName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns the text of one tag into its output. Text that no tag recognises is returned
        /// unchanged, so the caller's Replace leaves it as it was.
        /// </summary>
        private string ProcessTag(string content, object value, out string fileName)
        {
            try
            {
                fileName = null;
                string result = string.Empty;
                ITag tag = null;
                if (CacheContainers.Tags.ContainsKey(content))
                {
                    tag = CacheContainers.Tags[content];
                }
                else
                {
                    tag = ParseTag(content);
                }
                if (tag == null)
                {
                    return content;
                }

                result = tag.Process(content, value);

                // A file-name tag's result goes to fileName and the tag itself prints nothing,
                // which makes the caller drop the line break.
                if (tag is FileNameTag)
                {
                    fileName = result;
                    return string.Empty;
                }

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
