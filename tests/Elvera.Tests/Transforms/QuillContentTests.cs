using Elvera.Domain.Models.Transforms;
using Elvera.Domain.Models.Transforms.QuillContentTypes.DateTime;
using Elvera.Domain.Models.Transforms.QuillContentTypes.Options;
using Xunit;

namespace Elvera.Tests.Transforms
{
    public class QuillContentTests
    {
        [Fact]
        public void EachContentTypeHasContentOnlyWhenItHoldsAValue()
        {
            Assert.True(new QuillTextContent(" ").HasContent());
            Assert.False(new QuillTextContent("").HasContent());
            Assert.False(new QuillTextContent(null).HasContent());
            Assert.True(new QuillImageContent("https://127.0.0.1/a.png").HasContent());
            Assert.False(new QuillImageContent("").HasContent());
            Assert.True(new QuillVideoContent("https://127.0.0.1/a.mp4").HasContent());
            Assert.False(new QuillVideoContent(null).HasContent());
            Assert.True(new QuillOptionsContent(new OptionsProperties()).HasContent());
            Assert.False(new QuillOptionsContent(null).HasContent());
            Assert.True(new QuillDateTimeContent(new DateTimeProperties()).HasContent());
            Assert.False(new QuillDateTimeContent(null).HasContent());
        }
    }
}
