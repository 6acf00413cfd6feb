; Descricao dos modulos de barramento das CPUs das series AL, QK e PL (KGerenteDescriMod).
; Uma secao por modulo. Gerais = "( " seguido dos campos separados por ", ", cada um terminado por virgula:
;   tipo (E entrada, S saida, M misto, - sem E/S), identificacao, codigo (hexadecimal),
;   octetos de entrada, octetos de saida, troca a quente (S nao permite), periodo.
[AL-3130]
Identificacao=Entrada digital 16 pontos 24 Vdc
Gerais=( E, AL-3130, 10, 2, 0, N, 0, )
[AL-3230]
Identificacao=Saida digital 16 pontos 24 Vdc
Gerais=( S, AL-3230, 20, 0, 2, N, 0, )
[AL-3330]
Identificacao=Entrada e saida digital 8+8 pontos
Gerais=( M, AL-3330, 30, 1, 1, N, 0, )
[AL-3405]
Identificacao=Interface Ethernet
Gerais=( -, AL-3405, 45, 0, 0, S, 0, )
[AL-3406]
Identificacao=Mestre Profibus-DP
Gerais=( -, AL-3406, 46, 0, 0, S, 0, )
[AL-3412]
Identificacao=Interface Ethernet Alnet II
Gerais=( -, AL-3412, 4C, 0, 0, S, 0, )
[AL-3414]
Identificacao=Interface Ethernet Modbus TCP
Gerais=( -, AL-3414, 4E, 0, 0, S, 0, )
