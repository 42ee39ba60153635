namespace ZenlaLor.MMD
{
}
