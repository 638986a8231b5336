// The namespace the ribbon's services name (Services/PopupService.cs); it holds no type yet.
namespace DraneRel.Tools
{
}
