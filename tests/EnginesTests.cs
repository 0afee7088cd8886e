using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using ConfirmPopup;
using PdfConverter.Engines;
using PdfConverter.Engines.Image2Pdf;
using PdfConverter.Engines.PdfEng;
using PdfConverter.Engines.Zip;

namespace Tests
{
    public class EnginesTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance. Dispose removes it with everything the test wrote.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "engines" + Guid.NewGuid().ToString("N"));

        public EnginesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>The manager as Application joins it: the engines, then associations by name.</summary>
        static PdfConverterEngineManager NewManager()
        {
            PdfConverterEngineManager manager = new PdfConverterEngineManager();
            manager.Engines.Add(new Image2PdfEngine());
            manager.Engines.Add(new ZipEngine());
            manager.Engines.Add(new PdfConv());
            foreach (string e in new[] { "tif", "jpg", "bmp", "gif", "png", "tiff" })
                manager.Associations.Add(new PdfConverterEngineAssociation(e, "Image2Pdf"));
            manager.Associations.Add(new PdfConverterEngineAssociation("zip", "Zip"));
            manager.Associations.Add(new PdfConverterEngineAssociation("pdf", "Pdf2pdf(a)"));
            return manager;
        }

        static IPdfConverterEngine Convert(PdfConverterEngineManager manager, string src, string dst)
        {
            manager.ClearErrors();
            // The synchronous conversion runs on a pool thread, so a hang fails the test after 60
            // seconds instead of blocking it. Result rethrows any failure wrapped in an
            // AggregateException.
            Task<IPdfConverterEngine> t = Task.Run(() => manager.ConvertToPdfSync(src, dst, null));
            Assert.True(t.Wait(60000), "conversion hangs");
            return t.Result;
        }

        static string Tool(string name, string args)
        {
            Process p = Process.Start(new ProcessStartInfo(name, args) { UseShellExecute = false, RedirectStandardOutput = true });
            // The output is read to the end before waiting, so a tool that fills the pipe can't
            // stall both sides.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        static int Pages(string pdf)
        {
            // Parses pdfinfo's Pages line. Without one the count is -1, which no assertion
            // expects.
            foreach (string line in Tool("pdfinfo", "\"" + pdf + "\"").Split('\n'))
                if (line.StartsWith("Pages:")) return int.Parse(line.Substring(6).Trim());
            return -1;
        }

        static void AssertStampedPdf(IPdfConverterEngine engine, string pdf, int pages)
        {
            // The first error's message becomes the failure text.
            Assert.False(engine.ConversionErrors.HasErrors, engine.ConversionErrors.Count > 0 ? engine.ConversionErrors[0].Message : "");
            Assert.Equal(pages, Pages(pdf));
            // The stamp is turned, so its letters come out on lines of their own.
            Assert.Contains("DEMO", System.Text.RegularExpressions.Regex.Replace(Tool("pdftotext", "-raw \"" + pdf + "\" -"), @"\s", ""));
            // pdftoppm names its image <prefix>-<page>.png, with the number padded to the width of
            // the page count, so -1.png holds for documents under ten pages.
            Tool("pdftoppm", "-r 10 -png -f 1 -l 1 \"" + pdf + "\" \"" + pdf + "\"");
            Assert.True(File.Exists(pdf + "-1.png"), "pdftoppm renders no page");
        }

        /// <summary>An uncompressed grey TIFF with one page per size.</summary>
        static void WriteTiff(string path, params Size[] pages)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[] { 73, 73, 42, 0 });
                // Position of the offset that must point to the next page's entry table. The first
                // sits right after the header and is patched once the table's place is known.
                long link = 4;
                w.Write(0);
                foreach (Size p in pages)
                {
                    int pixels = (int)w.BaseStream.Position;
                    // An odd pixel count gets one pad byte, so the table after it starts at an
                    // even offset. For example, 400 x 500 gives 200000 bytes and no pad.
                    w.Write(new byte[p.Width * p.Height + (p.Width * p.Height) % 2]);
                    int ifd = (int)w.BaseStream.Position;
                    w.BaseStream.Position = link;
                    w.Write(ifd);
                    w.BaseStream.Position = ifd;
                    int[,] tags = { { 256, 4, p.Width }, { 257, 4, p.Height }, { 258, 3, 8 }, { 259, 3, 1 }, { 262, 3, 1 }, { 273, 4, pixels }, { 277, 3, 1 }, { 278, 4, p.Height }, { 279, 4, p.Width * p.Height } };
                    // The entry count, matching the nine rows of tags.
                    w.Write((short)9);
                    for (int i = 0; i < 9; i++)
                    {
                        w.Write((short)tags[i, 0]);
                        w.Write((short)tags[i, 1]);
                        // Each entry holds a tag, a type, a count of one and the value in its last
                        // four bytes: twelve bytes in all.
                        w.Write(1);
                        w.Write(tags[i, 2]);
                    }
                    // The next-table offset after this table stays 0 unless another page follows,
                    // so the last page ends the chain.
                    link = w.BaseStream.Position;
                    w.Write(0);
                }
            }
        }

        string WritePdf(string name, int pages)
        {
            string path = Path.Combine(dir, name);
            using (PdfSharp.Pdf.PdfDocument doc = new PdfSharp.Pdf.PdfDocument())
            {
                for (int i = 0; i < pages; i++) doc.AddPage();
                doc.Save(path);
            }
            return path;
        }

        [Fact]
        public void Image2PdfConvertsEveryTiffPageAsPdfA()
        {
            PdfConverterEngineManager manager = NewManager();
            manager.PdfExportSettings.PDFA = true;
            manager.PdfExportSettings.Image2PDFA1a = true;
            // The upper-case extension checks that the lowercase tif association still applies.
            string tif = Path.Combine(dir, "scan.TIF"), pdf = Path.Combine(dir, "scan.pdf");
            // Two pages of different orientation, each expected to become one PDF page.
            WriteTiff(tif, new Size(400, 500), new Size(500, 400));
            IPdfConverterEngine engine = Convert(manager, tif, pdf);
            Assert.Equal("Image2Pdf", engine.Name);
            AssertStampedPdf(engine, pdf, 2);
            Assert.Contains("pdfaid:part", Tool("pdfinfo", "-meta \"" + pdf + "\""));
        }

        [Fact]
        public void PdfConvWritesMetadataWithVariablesAndPdfA()
        {
            PdfConverterEngineManager manager = NewManager();
            manager.PdfExportSettings.PDFA = true;
            manager.PdfExportSettings.Title = "Report %X%";
            // The solver is expected to expand %X% in the title, which pdfinfo then shows as
            // Report 42.
            manager.VariableSolver = s => s.Replace("%X%", "42");
            string src = WritePdf("in.pdf", 3), pdf = Path.Combine(dir, "out.pdf");
            AssertStampedPdf(Convert(manager, src, pdf), pdf, 3);
            Assert.Contains("Report 42", Tool("pdfinfo", "\"" + pdf + "\""));
            Assert.Contains("pdfaid:part", Tool("pdfinfo", "-meta \"" + pdf + "\""));
        }

        [Fact]
        public void ZipMergesEntriesInOrderAndWarnsOfEntriesWithoutEngine()
        {
            PdfConverterEngineManager manager = NewManager();
            manager.PdfExportSettings.PDFA = false;
            // A popup to watch: the confirmer runs during the conversion and finds no windows here.
            manager.PopupConfirmer.Popups.Add(new Popup { Caption = "Save changes?" });
            string png = Path.Combine(dir, "a.png"), zip = Path.Combine(dir, "set.zip"), pdf = Path.Combine(dir, "set.pdf");
            // At 96 dpi, 300 x 200 pixels make 225 x 150 points (times 72/96), the size checked at
            // the end.
            using (Bitmap bmp = new Bitmap(300, 200)) bmp.Save(png, ImageFormat.Png);
            string inner = WritePdf("b.pdf", 2);
            using (ZipArchive z = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                z.CreateEntryFromFile(png, "pics/a.png");
                z.CreateEntryFromFile(inner, "b.pdf");
                // An empty entry with an extension that has no association. It is expected to cost
                // a warning, not the conversion.
                z.CreateEntry("notes.xyz");
            }
            IPdfConverterEngine engine = Convert(manager, zip, pdf);
            Assert.Equal("Zip", engine.Name);
            // One page comes from the image and two from b.pdf. notes.xyz adds none.
            AssertStampedPdf(engine, pdf, 3);
            Assert.True(engine.ConversionErrors.HasWarnings);
            Assert.Contains("notes.xyz", engine.ConversionErrors[0].Message);
            // The image's landscape page comes first.
            Assert.Contains("225 x 150 pts", Tool("pdfinfo", "-f 1 -l 1 \"" + pdf + "\""));
        }

        [Fact]
        public void DamagedImageInZipIsAnErrorNotAHang()
        {
            PdfConverterEngineManager manager = NewManager();
            string bad = Path.Combine(dir, "bad.jpg"), zip = Path.Combine(dir, "bad.zip");
            // Text under a .jpg name, so the image engine gets a file it can't decode.
            File.WriteAllText(bad, "not a picture");
            using (ZipArchive z = ZipFile.Open(zip, ZipArchiveMode.Create)) z.CreateEntryFromFile(bad, "bad.jpg");
            IPdfConverterEngine engine = Convert(manager, zip, Path.Combine(dir, "bad.pdf"));
            Assert.True(engine.ConversionErrors.HasErrors);
            // A failed conversion is expected to leave no output behind.
            Assert.False(File.Exists(Path.Combine(dir, "bad.pdf")));
        }

        public class TestSettings : PdfConverterEngineSettings
        {
            public int Dpi { get; set; }
            public override void ReadFromXml(XmlElement el) { Dpi = int.Parse(el["Dpi"].InnerText); }
            public override void WriteToXml(XmlWriter writer, bool writeElement)
            {
                if (writeElement) writer.WriteStartElement("TestSettings");
                writer.WriteElementString("Dpi", Dpi.ToString());
                if (writeElement) writer.WriteEndElement();
            }
            public override void Reset() { Dpi = 0; }
            public override Control Control { get { return null; } }
        }

        public class TestEngine : PdfConverterEngineBase
        {
            readonly TestSettings settings = new TestSettings();
            public TestEngine() : base("Test", "settings only", "abc") { }
            public override PdfConverterEngineSettings Settings { get { return settings; } }
            protected override void ConvertFile(string src, string dst, IPdfConverterEngine parent) { }
        }

        [Fact]
        public void ManagerXmlKeepsAssociationsEngineSettingsAndPopups()
        {
            PdfConverterEngineManager manager = NewManager();
            manager.Engines.Add(new TestEngine());
            // The manager already has NewManager's associations. The XML names one engine that is
            // registered (Test) and one that isn't (Gone).
            manager.FromXml("<PdfConverterEngineManager><Associations><Assoc><Format>abc</Format><Engine>Test</Engine><Enabled>True</Enabled>"
                + "<EngineSettings><Dpi>300</Dpi></EngineSettings></Assoc><Assoc><Format>old</Format><Engine>Gone</Engine><Enabled>True</Enabled></Assoc></Associations><Popups><Popup><Caption>Replace?</Caption></Popup></Popups></PdfConverterEngineManager>");
            string xml = manager.ToXml(true);

            PdfConverterEngineManager loaded = NewManager();
            TestEngine engine2 = new TestEngine();
            loaded.Engines.Add(engine2);
            loaded.FromXml(xml);
            // Only the two associations from the XML remain, so loading replaces the list rather
            // than adding to it. The association without a registered engine is kept.
            Assert.Equal(2, loaded.Associations.Count);
            // The lookup ignores the extension's case and yields this manager's engine instance,
            // which got its Dpi from the association's settings.
            Assert.Same(engine2, loaded.FindAssoc(Path.Combine(dir, "x.ABC"), true));
            Assert.Equal("old - Gone", loaded.Associations["old"].ToString());
            Assert.Equal(300, engine2.Settings.GetProperty("Dpi"));
            Assert.Equal("Replace?", loaded.PopupConfirmer.Popups[0].Caption);
            // Writing again gives the same XML, so a round trip loses and adds nothing.
            Assert.Equal(xml, loaded.ToXml(true));
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Depth-first search; the first match in control order wins.
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The settings dialog's config control, shown in the form and editing the manager; its list of associations.</summary>
        static ListView ShowConfigControl(Form form, PdfConverterEngineManager manager)
        {
            PdfConverter.Engines.UI.EngineManagerConfigControl control = new PdfConverter.Engines.UI.EngineManagerConfigControl();
            form.Controls.Add(control);
            form.Show();
            control.EngineManager = manager;
            return Find<ListView>(control);
        }

        [Fact]
        public void ConfigControlEditsTheManagerInPlace()
        {
            PdfConverterEngineManager manager = NewManager();
            using (Form form = new Form())
            {
                ListView list = ShowConfigControl(form, manager);
                Assert.Equal(manager.Associations.Count, list.Items.Count);
                // The last item is the pdf association, which NewManager adds last.
                list.Items[list.Items.Count - 1].Selected = true;
                foreach (Button b in list.Parent.Controls.OfType<Button>())
                    if (b.Text == "Remove") b.PerformClick();
                // The removal shows in the manager's own associations, with no separate save step.
                Assert.False(manager.Associations.Contains("pdf"));
                // The first text box on the second tab is expected to be the title, written to the
                // manager as it is typed.
                Find<TextBox>(Find<TabControl>(form).TabPages[1]).Text = "Title %DATE%";
                Assert.Equal("Title %DATE%", manager.PdfExportSettings.Title);
            }
        }

        [Fact]
        public void AnEnginesSettingsShowLiveEachTimeItsAssociationIsEdited()
        {
            PdfConverterEngineManager manager = NewManager();
            PdfConverter.Engines.Office.OfficeHostEngine engine = new PdfConverter.Engines.Office.OfficeHostEngine();
            manager.Engines.Add(engine);
            manager.Associations.Add(new PdfConverterEngineAssociation("doc", "OfficeHost"));
            using (Form form = new Form())
            {
                ListView list = ShowConfigControl(form, manager);
                // The doc association, added last, holds the engine under test.
                list.Items[list.Items.Count - 1].Selected = true;
                Button edit = list.Parent.Controls.OfType<Button>().Single(b => b.Text == "Edit");
                // Done twice, so the second opening must also show the settings live and not a
                // grid left from the first.
                for (int i = 0; i < 2; i++)
                {
                    PropertyGrid shown = null;
                    // Edit opens a modal dialog, so PerformClick returns only once the dialog
                    // closes. This timer ticks on the dialog's message loop, checks its grid and
                    // closes it.
                    using (Timer timer = new Timer { Interval = 200 })
                    {
                        timer.Tick += delegate
                        {
                            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "ExtEngineForm");
                            if (dialog == null) return;
                            timer.Stop();
                            PropertyGrid grid = Find<PropertyGrid>(dialog);
                            // The grid must show the engine's own settings object and must not be
                            // disposed.
                            if (grid != null && !grid.IsDisposed && grid.SelectedObject == engine.Settings) shown = grid;
                            dialog.Close();
                        };
                        timer.Start();
                        edit.PerformClick();
                    }
                    Assert.NotNull(shown);
                }
            }
            // Control isn't browsable, so the property grid never offers it.
            Assert.Null(TypeDescriptor.GetProperties(engine.Settings, new Attribute[] { BrowsableAttribute.Yes })["Control"]);
        }
    }
}
