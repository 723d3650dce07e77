using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public class SaveAsDialogue : Form { public string NewDocumentName; public int MethodologyID; public ContentType DocumentType; public bool CopyChildren; public SaveAsDialogue(ContentType type) { } }
}
