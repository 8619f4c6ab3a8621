// The reason codes are one enum under two names: DsTrack.eStatisticsSDK and, for the callers that
// name it at the top level, eStatisticsSDK.
global using eStatisticsSDK = DsTrack.eStatisticsSDK;
