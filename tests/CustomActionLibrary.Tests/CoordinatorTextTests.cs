/*
 * Checks the installer library's text lookup: known ids give their English text, and a format text
 * keeps the placeholders its callers fill. An id outside the table gives a fixed fallback string.
 * The shared library has its own separately embedded text table.
 */
using Xunit;

namespace CustomActionLibrary.Tests
{
    public class CoordinatorTextTests
    {
        [Fact]
        public void GetText_FindsTheEnglishText_WithThePlacesItsCallersFill()
        {
            Assert.Equal("Cancel", CoordinatorText.GetText(TextId.Common_ButtonCancel));
            Assert.Equal("Sqlite worker db rename error", CoordinatorText.GetText(TextId.SqliteWorker_DbRenameError));
            Assert.Contains("{2}", CoordinatorText.GetText(TextId.RegistryInfo_ErrorDeletingKey));
        }

        [Fact]
        public void GetText_OfATextItLacks_GivesUnknownString()
        {
            Assert.Equal("<unknown string>", CoordinatorText.GetText((TextId)9999));
        }

        [Fact]
        public void SharedLibrary_HasItsEnglishTextEmbedded()
        {
            Assert.Equal("Low", FenvoBex.TruNav.Common.CoordinatorText.GetText(FenvoBex.TruNav.Common.TextId.AuthenticationComplexity_Low));
        }
    }
}
