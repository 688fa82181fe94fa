/*
 * Kinds of input fields. Values follow declaration order from BOOLEAN = 0, so inserting or
 * reordering members shifts every later value.
 */
namespace DorvoRix.Enums
{
    public enum InputTypeEnum
    {
        BOOLEAN,
        TEXT,
        NUMERIC,
        RICH_TEXT,
        SELECT,
        MULTI_SELECT,
        ATTACHMENT,
        ATTACHMENTS,
        DATE,
        UNIT,
        PERSON,
        LOCATION,
        IMAGE,
        VIDEOS,
        Decimal,
        Guid,
        File,
        Header,
        HeaderAll,
        RowTemplate,
        Fence,
        USER,
        OBSERVER,
        PROJECT,
        PROCEDURE
    }
}
