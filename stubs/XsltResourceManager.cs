// Stand-in: the conversion stylesheets, their key and their decryption are hidden resources of the
// product and are not part of this source. This class only has the members executeBtn_Click calls
// and decodes nothing: every stylesheet is reported as missing.
using System;
using System.IO;

namespace PlatConverter
{
    internal sealed class XsltResourceManager : IDisposable
    {
        public XsltResourceManager(byte[] encryptedKeyBytes, byte[] ivBytes)
        {
        }

        public string GetXsltPath(string name)
        {
            throw new FileNotFoundException("スタイルシートが見つかりません: " + name, name);
        }

        public void Dispose()
        {
        }
    }
}
