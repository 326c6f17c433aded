/*
 * Serves files from folders beside the running assembly through a WCF web endpoint. Get picks a
 * Content-Type from the requested name's suffix and maps ".aspx" requests onto ".htm" files. It
 * then resolves the name through GetAbsoluteFilepath, which chooses the "Theme" or "Web Server"
 * folder and refuses names that resolve outside that folder. Only "theme.xml" honours
 * If-Modified-Since; any other file returns a stream or a 404.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel.Web;

namespace FenvoBex.TruNav.WcfServer
{
    public class TruNavWebServer : ITruNavWebServer
    {
        /// <summary>
        /// Returns an empty string when the combined path leaves the chosen folder. For example,
        /// "../x.htm" under "Web Server" resolves to its parent folder and fails the prefix test;
        /// Get then finds no such file and answers 404.
        /// </summary>
        private string GetAbsoluteFilepath(string relativePath)
        {
            string result = String.Empty;

            string assemblyLocation = Assembly.GetExecutingAssembly().Location;
            string assemblyStartup = Path.GetDirectoryName(assemblyLocation);
            if(relativePath.Equals("ClientOnlySetup.exe") || relativePath.Equals("ClientDownload.htm"))
            {
                result = Path.Combine(assemblyStartup, "Web Server");
            }
            else if(relativePath.Equals("theme.xml"))
            {
                result = Path.Combine(assemblyStartup, "Theme");
            }
            else
            {
                result = Path.Combine(assemblyStartup, "Web Server");
            }

            string webFile = relativePath.Replace('/', '\\');
            assemblyLocation = Path.Combine(result, webFile);
            // The separator appended to the base keeps a sibling folder such as "Web Server2" from
            // passing as inside "Web Server".
            if(!Path.GetFullPath(assemblyLocation.Replace('\\', Path.DirectorySeparatorChar)).StartsWith(Path.GetFullPath(result) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                return String.Empty;
            }
            return assemblyLocation;
        }

        private bool IsImage(string filePath)
        {
            return filePath.EndsWith("png") || filePath.EndsWith("jpg") || filePath.EndsWith("jpeg");
        }

        private bool IsDocument(string filePath)
        {
            return filePath.EndsWith("htm") || filePath.EndsWith("html") || filePath.EndsWith("aspx");
        }

        private bool IsXmlDocument(string filePath)
        {
            return filePath.EndsWith("xml");
        }

        private bool IsApplication(string filePath)
        {
            return filePath.EndsWith("exe") || filePath.EndsWith("zip") || filePath.EndsWith("7z");
        }

        public Stream Get(String filePath)
        {
            // Suffixes are matched without a dot, so "a.xhtml" also counts as a document. A name
            // matching no suffix leaves the content type unset.
            if(IsImage(filePath))
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "image";
            }
            else if(IsDocument(filePath))
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "text/html";
            }
            else if(IsXmlDocument(filePath))
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/xml";
            }
            else if(IsApplication(filePath))
            {
                WebOperationContext.Current.OutgoingResponse.ContentType = "application/octet-stream";
            }

            // This runs after the content type is set, so "page.aspx" is labelled text/html but
            // read from "page.htm".
            if(filePath.EndsWith(".aspx"))
            {
                filePath = Path.ChangeExtension(filePath, "htm");
            }

            String filePathAbsolute = GetAbsoluteFilepath(filePath);

            if(filePath.Equals("theme.xml"))
            {
                if (File.Exists(filePathAbsolute))
                {
                    DateTime ifModifiedSince;
                    var incomingRequest = WebOperationContext.Current.IncomingRequest;
                    // A missing or unparsable header, or one earlier than the file's creation
                    // time, returns the whole file with 200; any other date gives 204 with no
                    // body. For example, a header one hour before creation gives 200.
                    if (!DateTime.TryParse(incomingRequest.Headers[HttpRequestHeader.IfModifiedSince], out ifModifiedSince) ||
                         ifModifiedSince < File.GetCreationTime(filePathAbsolute))
                    {
                        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.OK;
                        return File.OpenRead(filePathAbsolute);
                    }
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NoContent;
                    return null;
                }
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
                return null;
            }
            else
            {
                // On success the status code is left at its default.
                if(File.Exists(filePathAbsolute))
                {
                    return File.OpenRead(filePathAbsolute);
                }
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
                return null;
            }
        }
    }
}
