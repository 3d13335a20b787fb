/*
 * Holds four theme entities: background images, display modes with their colour values, layout
 * settings and themes. None of the four classes carries a Table, Key or Column attribute. Each
 * names its table and key column only through __TableName and __PkColumn. ThemeEntity refers to a
 * layout, a details view and a background image by plain ids.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Core;
using Ellano.Core.Helpers.Files.Requests;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Entities
{
    [Audit(false)]
    internal class BackgroundImageEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id has no mapping attribute, and __PkColumn names BackgroundImageId as the key column
        /// instead.
        /// </summary>
        public long __Id { get; set; }
        public long BackgroundImageId { get; set; }
        public string Thumbnail { get; set; }
        /// <summary>
        /// IsDefault is a plain bool that defaults to false, so new images are not marked default
        /// unless this is set.
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// FileData holds the uploaded file object. Thumbnail is a string kept alongside it; the
        /// table has no column for the file.
        /// </summary>
        [NotMapped]
        public File FileData { get; set; }
        /// <summary>
        /// nameof gives the text BackgroundImageId, so renaming that property changes the key
        /// column name reported here.
        /// </summary>
        public string __PkColumn => nameof(BackgroundImageEntity.BackgroundImageId);
        public string __TableName => "EllanoThemes_BackgroundImages";
    }

    [Audit(false)]
    internal class DisplayModeEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __Id and DisplayModeId are separate properties. __PkColumn uses the name of
        /// DisplayModeId.
        /// </summary>
        public long __Id { get; set; }
        public long DisplayModeId { get; set; }
        public string DisplayModeName { get; set; }
        /// <summary>
        /// The colour fields are plain strings with no format check in this class.
        /// </summary>
        public string PrimaryColor { get; set; }
        public string TransparentPrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string HighlightColor { get; set; }
        public string PrimaryTextColor { get; set; }
        public string SecondaryTextColor { get; set; }
        /// <summary>
        /// PaletteId is a plain long with no attribute linking it to another entity.
        /// </summary>
        public long PaletteId { get; set; }
        public string HighlightTextColor { get; set; }
        public string __PkColumn => nameof(DisplayModeEntity.DisplayModeId);
        public string __TableName => "EllanoThemes_Displaymodes";
    }

    [Audit(false)]
    internal class LayoutSettingsEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// __PkColumn reports LayoutSettingId as the key column, and __Id stays a separate
        /// unattributed property.
        /// </summary>
        public long __Id { get; set; }
        public long LayoutSettingId { get; set; }
        public long LayoutId { get; set; }
        public string SettingValue { get; set; }
        public string LogoImageUrl { get; set; }
        /// <summary>
        /// IsOverrideLogo defaults to false, so a row that does not set it keeps the flag off while
        /// still storing any LogoImageUrl.
        /// </summary>
        public bool IsOverrideLogo { get; set; }
        public string __PkColumn => nameof(LayoutSettingsEntity.LayoutSettingId);
        public string __TableName => "EllanoThemes_LayoutSettings";
    }

    [Audit(false)]
    internal class ThemeEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// As in the other classes here, __Id is separate from ThemeId, which __PkColumn reports as
        /// the key column.
        /// </summary>
        public long __Id { get; set; }
        public long ThemeId { get; set; }
        public string ThemeName { get; set; }
        public long LayoutId { get; set; }
        public long DetailsViewId { get; set; }
        /// <summary>
        /// LayoutId, DetailsViewId and BackgroundImageId are plain long ids, and 0 is their default
        /// on a new object.
        /// </summary>
        public long BackgroundImageId { get; set; }
        /// <summary>
        /// Isdefault is a plain bool that defaults to false.
        /// </summary>
        public bool Isdefault { get; set; }
        public string __PkColumn => nameof(ThemeEntity.ThemeId);
        public string __TableName => "EllanoThemes_Themes";
    }
}
