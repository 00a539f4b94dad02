/*
 * The string and number helpers (NullSafe, INullSafe, DNullSafe, IsNull, IsNotNull, ToDateObject,
 * TimeStampToDateTime, LimitLength, CleanNonDigits) are the ones of renlevik.WebApi.Extensions,
 * whose source DorriRex.csproj compiles in: the alias serves the calls by class name, the static
 * import the extension calls.
 */
global using Extensions1 = renlevik.WebApi.Extensions;
global using static renlevik.WebApi.Extensions;
