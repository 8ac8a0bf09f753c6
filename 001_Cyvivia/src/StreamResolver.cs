/*
 * Resolves a string or Uri source to a readable Stream and reports handled failures through the
 * out exception instead of throwing. A relative URI is first made absolute against the base URI of
 * the given element. The scheme then picks the loader: a file or UNC path, an HTTP/HTTPS request,
 * or, for anything else, WPF application streams with a web request fallback that buffers the body
 * in memory. A null result with ex still null means an empty Uri, or a failed lookup while no WPF
 * Application exists.
 */
using System;
using System.IO;
using System.Windows;
using System.Net;
using System.Windows.Resources;
using System.Windows.Navigation;

internal class StreamResolver
{
    /// <summary>
    /// ex is cleared first so every return leaves it defined. Malformed strings and I/O or network
    /// errors on the file and HTTP paths still throw rather than setting ex.
    /// </summary>
    public static Stream OpenStream(object source, UIElement baseElement, out Exception ex)
    {
        Stream inputStream = null;
        Uri baseUri = null;

        ex = null;

        const string cAuthorityDelimiter = ":,,,";
        const string cSiteOfOriginScheme = "siteOfOrigin" + cAuthorityDelimiter;
        const string cPackageScheme = "application" + cAuthorityDelimiter;

        Uri uri;
        if (source is string)
        {
            uri = new Uri((string) source, UriKind.RelativeOrAbsolute);
        }
        else if (source is Uri)
        {
            uri = (Uri) source;
            // An empty Uri returns null without setting ex.
            if (uri.OriginalString == null || uri.OriginalString == "")
                return null;
        }
        else
        {
            ex = new Exception("Source must be string or Uri!");
            return null;
        }

        // With a null baseElement, a relative URI stays relative and fails the absolute check
        // below.
        if (!uri.IsAbsoluteUri && baseElement != null)
        {
            // get BaseUri from baseElement
            baseUri = BaseUriHelper.GetBaseUri(baseElement);
        }


        Uri absoluteUri;
        if (baseUri != null)
            absoluteUri = new Uri(baseUri, uri);
        else
            absoluteUri = uri;

        if (!absoluteUri.IsAbsoluteUri)
        {
            ex = new Exception("Cannot get Absolute Uri from Source!");
            return null;
        }


        if (absoluteUri.IsFile || absoluteUri.IsUnc)
        {
            // FileShare.Read lets other readers open the file while this stream is open, but not
            // writers.
            inputStream = new FileStream(absoluteUri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
        else if (absoluteUri.Scheme == Uri.UriSchemeHttp || absoluteUri.Scheme == Uri.UriSchemeHttps)
        {
            WebRequest webReq = null;
            webReq = WebRequest.Create(absoluteUri);
            if (webReq != null)
            {
                // The response stream is returned directly, so the caller reads it live from the
                // network.
                inputStream = webReq.GetResponse().GetResponseStream();
            }
            else
            {
                ex = new Exception("Cannot create WebRequest from Uri!");
                return null;
            }
        }
        else
        {
            // pack:// URI 
            StreamResourceInfo sri = null;

            bool appIsNull;

            // Check if WPF Application already exists in the main AppDomain!
            if (Application.Current != null)
            {
                // A siteOfOrigin authority uses the remote stream. An application authority tries
                // loose content files before embedded resources. Any other authority leaves sri
                // null and falls through to the web request.
                if (string.Compare(absoluteUri.Authority, cSiteOfOriginScheme, true) == 0)
                {
                    sri = Application.GetRemoteStream(absoluteUri);
                }
                else if (string.Compare(absoluteUri.Authority, cPackageScheme, true) == 0)
                {
                    //Try content file first
                    sri = Application.GetContentStream(absoluteUri);

                    if (sri == null)
                    {
                        //Try resource file.
                        sri = Application.GetResourceStream(absoluteUri);
                    }
                }

                appIsNull = false;
            }
            else
            {
                sri = null;
                appIsNull = true;
            }

            if (sri != null)
            {
                inputStream = sri.Stream;
            }
            else
            {
                // The whole body is copied into a MemoryStream so the response can be disposed
                // before returning. Only a positive ContentLength yields a stream, and any
                // exception leaves inputStream null.
                try
                {
                    var webRequest = WebRequest.Create(absoluteUri);
                    if (webRequest != null)
                    {
                        using (var response = webRequest.GetResponse())
                        {
                            if (response.ContentLength > 0)
                            {
                                byte[] data = new byte[response.ContentLength];
                                using (var stream = response.GetResponseStream())
                                {
                                    for (int i = 0; i < Convert.ToInt32(response.ContentLength); i++)
                                    {
                                        data[i] = Convert.ToByte(stream.ReadByte());
                                    }
                                }

                                inputStream = new MemoryStream(data);
                            }
                        }
                    }
                }
                catch
                {
                }
            }


            // The error is raised only when an Application existed. Without one, null is returned
            // silently.
            if (inputStream == null && (appIsNull == false))
            {
                ex = new Exception("Cannot resolve URI's Host!");
                return null;
            }
        }

        return inputStream;
    }
}
