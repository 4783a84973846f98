namespace UniStdAssist
{
    partial class AssistantMDI
    {
    }
}
