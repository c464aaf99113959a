namespace Hotkeys
{
}
