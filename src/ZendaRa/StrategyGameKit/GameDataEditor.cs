/*
 * The data configs import the namespace of the data-table tool that once generated them
 * (`using GameDataEditor;`) but use nothing from it; this empty declaration lets those usings
 * resolve.
 */
namespace GameDataEditor
{
}
