/*
 * Walks the car model pages from Home. Model tiles open their pages, whose images launch brochure,
 * web and manual links or open vehicle guides, and back removes one page at a time. The guide
 * tests press indicator and manual buttons and check the dialogs, pictures and intents they
 * produce. The parts test toggles favourites in the catalogue and reads them back on the
 * favourites page, which shares that state with the catalogue tab inside the model screen.
 */
using Xunit;

namespace WELVONOR.Tests
{
    // Covers car models and their pages, vehicle guides with warning lights and manuals, parts catalogue, favourites.
    public class ModelTests
    {
        /// <summary>
        /// The commands in then run after both skip taps, so every test starts on Home without
        /// signing in.
        /// </summary>
        static Phone AtHome(params string[] then)
        {
            var phone = new Phone();
            phone.Do("tap skip", "tap skipButton");
            phone.Do(then);
            return phone;
        }

        /// <summary>
        /// Link taps are checked through this prefix plus the launched address, not through the
        /// screen.
        /// </summary>
        const string View = "[intent] android.intent.action.VIEW ";

        [Fact]
        public void AModelPageOpensItsLinksAndBackReturnsPageByPage()
        {
            var phone = AtHome("menu modelItem");
            var shown = phone.Do("tap lvModel 2", "screen");
            Assert.Contains("fragment PgSaga in frame_layout", shown);
            // The booking prompt appears as soon as this model's page opens. The value in shown
            // was read before the prompt was answered, so the gallery check below still uses that
            // first dump.
            Assert.Contains("[dialog] BOOK NOW [Later] [Book Now]", shown);
            Assert.Contains("/saga/online-booking", phone.Do("dialog Book Now"));
            Assert.Contains("imageBindingList FlipperLayout page=0/5", shown);
            Assert.Contains(View + "https://mediastorage.example/gallery/saga/SAGA_Brochure.pdf", phone.Do("tap imgsaga2"));
            Assert.Contains(View + "https://www.carbrand.example/en/Find-a-Car/Saga", phone.Do("tap imgsaga1"));
            Assert.Contains("fragment Pgsaga_vg in frame_layout", phone.Do("tap imgsaga4", "screen"));
            // Each back removes only the last page: the guide returns to the model page, and the
            // next back returns to the tile list.
            Assert.Contains("fragment PgSaga in frame_layout", phone.Do("back", "screen"));
            shown = phone.Do("back", "screen");
            Assert.Contains("fragment ModelTab in frame_layout", shown);
            Assert.Contains("menuIncon ImageView src=@drawable/letter_exora", shown);
            // a tile without the booking prompt
            shown = phone.Do("tap lvModel 1", "screen");
            Assert.DoesNotContain("BOOK NOW", shown);
            Assert.Contains("fragment PgX70_vg in frame_layout", phone.Do("tap imgx704", "screen"));
            Assert.Contains(View + "https://manuals.example/gallery/x70/X70_Jump_Start.pdf", phone.Do("tap emergencyguide"));
        }

        [Fact]
        public void AWarningLightOpensItsPictureAndText()
        {
            // Later dismisses the booking prompt, so the taps that follow reach the page.
            var phone = AtHome("menu modelItem", "tap lvModel 3", "dialog Later", "tap personavg", "tap ibtnIndicator");
            var shown = phone.Do("tap btnPremium", "screen");
            Assert.Contains("fragment VGPersonaIrizMCPremium in frame_layout", shown);
            // A tips dialog opens with the indicator page and is dismissed with OK before a light
            // is tapped.
            Assert.Contains("[dialog] Tips [OK]", shown);
            shown = phone.Do("dialog OK", "tap btnHello20", "screen");
            Assert.Contains("[dialog] EPS (Electric Power Steering) Warning [OK]", shown);
            Assert.Contains("shine ImageView src=@drawable/eps_red", shown);
            Assert.Contains("txt_msg TextView \"There is a fault in the electric power steering.\"", shown);
            // The popup shows two images of the same light, one red and one green, beside its
            // message.
            Assert.Contains("shine2 ImageView src=@drawable/eps_green", shown);
            // Back returns to the trim choice, and the dialog that opens on the executive page is
            // answered with OK before the turn signal is tapped.
            shown = phone.Do("dialog OK", "back", "tap btnExecutive", "dialog OK", "tap turnSignalLeft", "screen");
            Assert.Contains("fragment VGPersonaIrizMC in frame_layout", shown);
            Assert.Contains("[dialog] Left Turn Signal Indicator [OK]", shown);
            Assert.Contains("imageViewPopup ImageView src=@drawable/left_indicator", shown);
            Assert.Contains("titlePopup TextView \"The left turn signal is on.\"", shown);
        }

        [Fact]
        public void ManualButtonsOpenTheirOwnFiles()
        {
            var phone = AtHome("menu modelItem", "tap lvModel 3", "dialog Later", "tap personavg", "tap ibtnDownload", "tap btnPremium");
            const string Dir = View + "https://manuals.example/gallery/persona/";
            // Each trim and year button launches its own file, so a button opening another
            // button's file would fail these checks.
            Assert.Contains(Dir + "2022_PERSONAMC2_Premium_InfotainmentSystemManual.pdf", phone.Do("tap buttonpremium2022"));
            Assert.Contains(Dir + "2019_PERSONA_Premium_InfotainmentSystemManual.pdf", phone.Do("tap button2019premium"));
            var shown = phone.Do("back", "tap btnExecutive", "screen");
            // The executive page first explains how to check the head unit software version,
            // before its manual buttons are used.
            Assert.Contains("[dialog] Step to Confirm Software Version for IHU [OK]", shown);
            Assert.Contains(Dir + "2020_PERSONA_Executive_InfotainmentSystemManual.pdf", phone.Do("dialog OK", "tap buttonexecutivenewversion"));
            Assert.Contains(View + "https://manuals.example/gallery/exora/EXORA.pdf", phone.Do("back", "tap oldmanual", "tap buttonexecutiveexora"));
            // Backing out in this order shows that each page was stacked in turn, from the older
            // manuals page down to the tile list.
            var backs = new[] { "Pgpersona_radioEManual", "PgPersona_vg", "PgPersona", "ModelTab" };
            foreach (var page in backs)
                Assert.Contains($"fragment {page} in frame_layout", phone.Do("back", "screen"));
        }

        [Fact]
        public void PartsCatalogueMarksFavourites()
        {
            var phone = AtHome("menu partcatalogueItem");
            var shown = phone.Do("screen");
            Assert.Contains("fragment Part_list in frame_layout", shown);
            Assert.Contains("imgPartno ImageViewAsync uri=https://storage.example/partspublic/PW830476.jpg", shown);
            Assert.Contains("txtPartname TextView \"Front Brake Pad Set\"", shown);
            Assert.Contains("txtModel TextView \"PERSONA\"", shown);
            Assert.Contains("txtPrice TextView \"RM128.00\"", shown);
            Assert.Contains("[toast] Added to favourites", phone.Do("tap gridParts 1"));
            Assert.Contains("[toast] Added to favourites", phone.Do("tap gridParts 2"));
            // Tapping a part toggles it, so a second tap on part 1 removes what the first tap
            // added.
            Assert.Contains("[toast] Removed from favourites", phone.Do("tap gridParts 1"));
            shown = phone.Do("menu favoriteItem", "screen");
            Assert.Contains("fragment Favourite_list in frame_layout", shown);
            Assert.Contains("txtPartno TextView \"PW830476\"", shown);
            Assert.DoesNotContain("PW910115", shown);
            // the catalogue is also ModelTab's second tab
            Assert.Contains("[toast] Removed from favourites", phone.Do("menu modelItem", "page pager 1", "tap gridParts 2"));
            Assert.DoesNotContain("txtPartno", phone.Do("menu favoriteItem", "screen"));
        }
    }
}
