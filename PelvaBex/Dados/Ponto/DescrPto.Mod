; Descricao dos modulos escravos do barramento Ponto (KGerenteDescriPto). Uma secao por modulo,
; com o nome "PO" seguido de IdCompletaModulo em quatro digitos. AnaDigi: 0 analogico, 1 digital.
; TipoModulo: bit 0 tem entradas, bit 1 tem saidas. Por relacao nn (00, 01, ...): NumEntradasnn e
; NumSaidasnn (pontos nos digitais, operandos nos analogicos), NumDiagnn, OffSetnn e Sintaxenn
; (letra do operando inicial dos analogicos).
[PO1112]
AnaDigi=1
TipoModulo=1
IdCompletaModulo=1112
IdCompletaBase=6500
CodAlmox=PO1112
QtdRelacoes=1
NumEntradas00=16
NumSaidas00=0
NumDiag00=0
OffSet00=0
Sintaxe00=E
[PO2112]
AnaDigi=1
TipoModulo=2
IdCompletaModulo=2112
IdCompletaBase=6500
CodAlmox=PO2112
QtdRelacoes=1
NumEntradas00=0
NumSaidas00=16
NumDiag00=0
OffSet00=0
Sintaxe00=S
[PO1212]
AnaDigi=0
TipoModulo=1
IdCompletaModulo=1212
IdCompletaBase=6500
CodAlmox=PO1212
QtdRelacoes=1
NumEntradas00=4
NumSaidas00=0
NumDiag00=1
OffSet00=0
Sintaxe00=M
[PO4053]
AnaDigi=0
TipoModulo=3
IdCompletaModulo=4053
IdCompletaBase=6510
CodAlmox=PO4053
QtdRelacoes=1
NumEntradas00=0
NumSaidas00=0
NumDiag00=0
OffSet00=0
Sintaxe00=M
