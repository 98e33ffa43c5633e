// Stand-in for the obfuscated enum 004 names nA6Tr725HyjR7uHl0XE (the kind of an installation
// failure); its members are not known and none is used.
internal enum nA6Tr725HyjR7uHl0XE
{
}
