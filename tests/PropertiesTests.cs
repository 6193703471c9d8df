using MKDS_Course_Editor.Properties;
using Xunit;

namespace Tests
{
    public class PropertiesTests
    {
        [Fact]
        public void ResourcesLoadEveryKind()
        {
            Assert.Equal(16, Resources.folder.Width);
            Assert.NotEmpty(Resources.DLS);
            Assert.Equal(Resources.Extensions.Split(';').Length, Resources.ExtDesc.Split(';').Length);
        }
    }
}
